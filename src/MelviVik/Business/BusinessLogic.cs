using System.IO;

namespace MelviVik.Business
{
    /// <summary>
    /// MelviVik's folders: those of the program (TankTest.Settings), under its root folder.
    /// </summary>
    public static class BusinessLogic
    {
        public static string p_UpdateFolder => TankTest.Settings.UpdateFolder;
        public static string p_LoggerFolder => TankTest.Settings.LoggerFolder;
        public static string p_BackupFolder => Path.Combine(TankTest.Settings.UpdateFolder, "Backup");
        /// <summary>Where files read from the device for an update go (the update folder).</summary>
        public static string p_DynamicUpdateFolder => TankTest.Settings.UpdateFolder;

        public static string GetAllUsersPublicFolder()
        {
            return TankTest.Settings.GetAllUsersPublicFolder();
        }
    }
}
