/*
 * Adds a string extension that turns Base64 text into bytes, and text that is not valid Base64
 * throws a FormatException.
 */
using System;

namespace Helper
{
    public static class EncodeExtensions
    {
        public static byte[] DecodeBase642ByteArray(this string base64)
        {
            return Convert.FromBase64String(base64);
        }
    }
}
