/*
 * Holds four strings: a field name, its value and two TM markers.
 */
namespace Model
{
    public class clsDocValue
    {
        public string TMBeginn { get; set; }
        public string TMEnd { get; set; }
        public string FieldName { get; set; }
        public string Value { get; set; }
    }
}
