// Stand-in for BarcodeLib: encodes the barcode through ZXing.Net.
using System.Drawing;
using ZXing;
using ZXing.Common;

namespace BarcodeLib
{
    public enum TYPE
    {
        CODE128
    }

    public class Barcode
    {
        public Image Encode(TYPE iType, string StringToEncode, int Width, int Height)
        {
            // iType is ignored, so this always gives Code 128, unlike BarcodeLib.
            BarcodeWriter writer = new BarcodeWriter { Format = BarcodeFormat.CODE_128, Options = new EncodingOptions { Width = Width, Height = Height } };
            return writer.Write(StringToEncode);
        }
    }
}
