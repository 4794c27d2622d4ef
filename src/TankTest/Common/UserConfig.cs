/*
 * Holds a user's UI culture, Windows domain and user name, and the next report number.
 */
using TankTest.Common.Interfaces;

namespace TankTest.Common
{
    public class UserConfig : IUserConfig
    {
        public string UICulture { get; set; }
        public string WindowsDomain { get; set; }
        public string WindowsUser { get; set; }
        public int NextReportNum { get; set; }
    }
}
