// Stand-in for Syncfusion.Licensing, the licence check: it accepts no key, so every PDF that the
// stand-ins write carries a line saying that it was made without a valid licence.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
