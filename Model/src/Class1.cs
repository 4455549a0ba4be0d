/*
 * Holds a serializable name/value pair of strings, set through the constructor and changeable
 * later through its properties, beside a class with no members.
 */
using System;

namespace Model
{
    /// <summary>
    /// Lets runtime serializers include instances; both private string fields are written out.
    /// </summary>
    [Serializable]
    public class AvaloqDokumentWert
    {
        string strName;
        string strValue;

        /// <summary>
        /// Assigns through the properties, so any argument, null included, is stored unchanged.
        /// </summary>
        public AvaloqDokumentWert(string name, string value)
        {
            this.name = name;
            this.value = value;
        }

        public string name
        {
            get { return strName; }
            set { strName = value; }
        }

        public string value
        {
            get { return strValue; }
            set { strValue = value; }
        }
    }
    public class Class1
    {
    }
}
