/*
 * Opens connections to the program's own SQLite database and to the per-download device databases,
 * and builds parameterised commands for them. Every Open call first runs the schema script, so
 * callers never need a separate setup step. Each caller owns the returned connection and must
 * dispose it.
 */
using Mono.Data.Sqlite;

namespace TankTest.DAL
{
    /// <summary>
    /// The local SQLite database (Settings.DatabasePath), whose tables are created on first use,
    /// and the device databases.
    /// </summary>
    internal static class LocalDatabase
    {
        /// <summary>
        /// Each statement uses IF NOT EXISTS, so running the script on every open leaves existing
        /// tables and rows untouched. The UNIQUE pair on UserConfig is what the upsert in
        /// UserConfigProxy.Save conflicts on. NextReportNum defaults to -1, which frmMain treats as
        /// "no preset number".
        /// </summary>
        private const string Schema =
            "CREATE TABLE IF NOT EXISTS UserConfig (Id INTEGER PRIMARY KEY, WindowsDomain TEXT, WindowsUser TEXT, UICulture TEXT, " +
            "NextReportNum INTEGER NOT NULL DEFAULT -1, UNIQUE(WindowsDomain, WindowsUser));" +
            "CREATE TABLE IF NOT EXISTS Download (Id INTEGER PRIMARY KEY, DownloadedOn DATETIME NOT NULL, FolderName TEXT NOT NULL, DbFile TEXT NOT NULL, " +
            "EquipmentNr INTEGER, LastEntry DATETIME NULL);" +
            "CREATE TABLE IF NOT EXISTS Report (Id INTEGER PRIMARY KEY, DownloadId INTEGER, DocumentNumBase TEXT, SiteName TEXT, SiteAddress TEXT, " +
            "Operator TEXT, GeneratedOn DATETIME);";

        public static SqliteConnection Open()
        {
            // Settings.DatabasePath is used as given; SQLite creates the file when it does not
            // exist yet.
            SqliteConnection connection = new SqliteConnection("Data Source=" + Settings.DatabasePath);
            connection.Open();
            using (SqliteCommand command = new SqliteCommand(Schema, connection))
            {
                command.ExecuteNonQuery();
            }
            return connection;
        }

        /// <summary>
        /// Opens a device database (one a download); a missing file is an error, not a new database.
        /// </summary>
        public static SqliteConnection OpenDevice(string dbFile)
        {
            // FailIfMissing makes Open throw instead of creating an empty file, so a wrong
            // download path surfaces as an error rather than an empty grid.
            SqliteConnection connection = new SqliteConnection("Data Source=" + dbFile + ";FailIfMissing=True");
            connection.Open();
            return connection;
        }

        public static SqliteCommand Command(SqliteConnection connection, string sql, params object[] nameValuePairs)
        {
            SqliteCommand command = new SqliteCommand(sql, connection);
            for (int i = 0; i < nameValuePairs.Length; i += 2)
            {
                command.Parameters.AddWithValue((string)nameValuePairs[i], nameValuePairs[i + 1] ?? System.DBNull.Value);
            }
            return command;
        }
    }
}
