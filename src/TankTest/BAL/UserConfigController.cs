/*
 * Loads the user configuration, creating and storing a default one when none is stored, and
 * supplies a UI culture when the stored one has none.
 */
using System;
using TankTest.Common;
using TankTest.Common.Interfaces;
using TankTest.DAL;

namespace TankTest.BAL
{
    public class UserConfigController
    {
        public static IUserConfig GetData()
        {
            IUserConfig userConfig = UserConfigProxy.GetData();
            if(userConfig == null)
            {
                // The default is saved at once, so the next load finds a stored configuration.
                userConfig = GetDefault();
                Save(userConfig);
            }
            else if(userConfig.UICulture == null)
            {
                // The culture filled in here is "en", while new defaults get "en-US"; this value
                // is not saved.
                userConfig.UICulture = "en";
            }

            return userConfig;
        }

        public static void Save(IUserConfig userConfig)
        {
            UserConfigProxy.Save(userConfig);
        }

        public static IUserConfig GetDefault()
        {
            var defaultUserConfig = new UserConfig();
            defaultUserConfig.UICulture = "en-US";
            defaultUserConfig.WindowsDomain = Environment.UserDomainName;
            defaultUserConfig.WindowsUser = Environment.UserName;
            // -1 means no user-set number, so ReportController.GetNextReportNum derives the next
            // report number from the last stored increment.
            defaultUserConfig.NextReportNum = -1;
            return defaultUserConfig;
        }
    }
}
