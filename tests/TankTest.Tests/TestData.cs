using System;
using System.IO;
using Mono.Data.Sqlite;
using TankTest.BAL;
using TankTest.Common;

namespace TankTest.Tests
{
    /// <summary>
    /// Device databases as a download leaves them: the empty device database of the program with
    /// a test tree and red and black measurements.
    /// </summary>
    internal static class TestData
    {
        public static readonly DateTime RecordedOn = new DateTime(2026, 3, 4, 10, 0, 0);

        /// <summary>
        /// Tank A (1) with Test 10 (2) and Test 2 (3); a black reference and a red measurement on
        /// Test 10, a wave-only recording on Test 2, and a measurement of a node that is missing.
        /// </summary>
        public static string CreateDeviceDatabase(string folderName)
        {
            string folder = Path.Combine(Settings.DataFolder, folderName);
            Directory.CreateDirectory(folder);
            string dbFile = Path.Combine(folder, Settings.DeviceDatabaseName);
            File.WriteAllBytes(dbFile, Properties.Resources.EmptyDeviceDatabase);
            Execute(dbFile,
                "INSERT INTO TreeNode (Id, ParentId, Name, Key, \"Order\") VALUES (1, 0, 'Tank A', 'A', 1), (2, 1, 'Test 10', 'T10', 1), (3, 1, 'Test 2', 'T2', 2);" +
                "INSERT INTO DeviceInformation VALUES (4711, 905, 377, 3, 123456789012, 12, 2, '2027-01-01 00:00:00');" +
                "INSERT INTO Measurement VALUES (1, 2, '2026-03-04 10:00:00', 1, 4711, 'S-BLACK', 1, 2.0, '2.0;2.1;1.9');" +
                "INSERT INTO Measurement VALUES (2, 2, '2026-03-04 11:00:00', 2, 4711, 'S-RED', 0, 2.5, '2.5;2.6');" +
                "INSERT INTO Measurement VALUES (3, 3, '2026-03-04 12:00:00', 1, 4711, 'S-BLACK', 0, 0, '');" +
                "INSERT INTO Measurement VALUES (4, 99, '2026-03-04 09:00:00', 2, 4711, 'S-RED', 0, 1.0, '1.0');");
            return dbFile;
        }

        public static Download AddDownload(string folderName, DateTime downloadedOn)
        {
            CreateDeviceDatabase(folderName);
            Download download = new Download
            {
                DownloadedOn = downloadedOn,
                FolderName = folderName,
                DbFile = Settings.DeviceDatabaseName,
                EquipmentNr = 4711,
                LastEntry = RecordedOn.AddHours(2)
            };
            DownloadController.Save(download);
            return download;
        }

        public static void Execute(string dbFile, string sql)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + dbFile))
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }
}
