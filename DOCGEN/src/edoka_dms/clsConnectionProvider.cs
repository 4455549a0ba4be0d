namespace edoka_dms
{
    /// <summary>
    /// The EDOKA connection that DocGen holds; nothing in this library calls it yet.
    /// </summary>
    public class clsConnectionProvider
    {
    }
}
