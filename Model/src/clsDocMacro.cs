/*
 * Pairs a macro name with a bookmark string, nothing more.
 */
namespace Model
{
    public class clsDocMacro
    {
        public string Name { get; set; }
        public string BookMark { get; set; }
    }
}
