/*
 * Builds the program's fixed folder paths, file names, formats and limits, and switches the
 * culture of the process. Every folder path is computed once, when the class is first used, from
 * GetAllUsersPublicFolder, so the chosen root stays the same for the rest of the run.
 * InitCultureInfo saves the machine's culture on its first call and then applies the given culture
 * to the current thread and as the default for new threads.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace TankTest
{
    /// <summary>
    /// The program's fixed settings: the folders under one root folder shared by all users, the
    /// device file names and the version rules.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Static initialisers run in the order they are written, so RootFolder must stay above the
        /// fields built from it. If it were moved below them, they would read null and Path.Combine
        /// would throw.
        /// </summary>
        public static readonly string RootFolder = Path.Combine(GetAllUsersPublicFolder(), "Documents", "GARRALIA", "GARRALIA270TankTest");
        public static readonly string DataFolder = Path.Combine(RootFolder, "Data");
        public static readonly string LoggerFolder = Path.Combine(RootFolder, "Logs");
        public static readonly string UpdateFolder = Path.Combine(RootFolder, "Updates");
        public static readonly string TemplateFolder = Path.Combine(RootFolder, "Templates");
        /// <summary>
        /// This is only a folder name; unlike the fields around it, it is not combined with a
        /// parent folder.
        /// </summary>
        public static readonly string TemplateRescueFolderName = "Rescue";
        public static readonly string ReportFolder = Path.Combine(RootFolder, "Reports");
        public static readonly string LicenseFilePath = Path.Combine(RootFolder, "License", "license.xml");
        public static readonly string EmptyDatabasePath = Path.Combine(RootFolder, "EmptyDatabase", "empty.db");
        /// <summary>The local database: user configuration, downloads and reports.</summary>
        public static readonly string DatabasePath = Path.Combine(RootFolder, "TankTest.db");

        /// <summary>
        /// Dots replace the colons of GridTimestampFormat because Windows does not allow a colon in
        /// file or folder names.
        /// </summary>
        public static readonly string FileAndFolderTimestampFormat = "yyyy-MM-dd HH.mm.ss";
        public static readonly string GridTimestampFormat = "yyyy-MM-dd HH:mm:ss";

        public static readonly string DeviceDatabaseName = "garralia270.db";
        public static readonly string GARRALIA340DeviceDatabaseName = "garralia280.db";
        public static readonly string GARRALIA2xxStandardFilePath = "/home/records/";
        public static readonly string GARRALIA340StandardFilePath = "/home/garralia280/records/";

        public static readonly int MinimumDatabaseVersion = 1;
        public static readonly int MaximumDatabaseVersion = 1;
        public static readonly int MinimumFirmwareVersion = 1;
        public static readonly int GARRALIA340MinimumFirmwareVersion = 1;

        public static readonly double SafetyTolerance = 1.0;
        public static readonly string ReportNumLicenseSeparator = "-";
        public static readonly int ReportNumPadLength = 5;

        /// <summary>The culture the machine had before InitCultureInfo changed it.</summary>
        public static CultureInfo PcCulture { get; private set; }

        public static void InitCultureInfo(string culture)
        {
            // Only the first call saves the culture; a later call would otherwise save the culture
            // set by the call before it.
            if (PcCulture == null)
            {
                PcCulture = Thread.CurrentThread.CurrentCulture;
            }
            // An unknown culture name throws CultureNotFoundException here, after PcCulture is
            // saved but before any culture is changed.
            CultureInfo cultureInfo = new CultureInfo(culture);
            Thread.CurrentThread.CurrentCulture = cultureInfo;
            Thread.CurrentThread.CurrentUICulture = cultureInfo;
            CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
            CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
        }

        /// <summary>
        /// The public folder of all users; where that variable is not set (outside Windows) the
        /// user's home folder.
        /// </summary>
        public static string GetAllUsersPublicFolder()
        {
            string folder = ZalnoVio.GARRALIA2xxDriverSetup.GetAllUsersPublicFolder();
            if (folder.Contains("%"))
            {
                folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile);
            }
            return folder;
        }
    }
}
