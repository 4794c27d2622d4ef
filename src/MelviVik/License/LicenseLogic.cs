namespace MelviVik.License
{
    /// <summary>
    /// MelviVik's name for the program's licence check (TankTest.License.LicenseLogic): the
    /// licence file at the given path, or the program's licence file when the path is empty.
    /// </summary>
    public class LicenseLogic : TankTest.License.LicenseLogic
    {
        public LicenseLogic(string customLicenseFilePath)
            : base(string.IsNullOrEmpty(customLicenseFilePath) ? TankTest.Settings.LicenseFilePath : customLicenseFilePath)
        {
        }
    }
}
