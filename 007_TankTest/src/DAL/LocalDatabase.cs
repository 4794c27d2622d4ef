using Mono.Data.Sqlite;

namespace TankTest.DAL
{
    /// <summary>
    /// The local SQLite database (Settings.DatabasePath): its tables are created on first use.
    /// </summary>
    internal static class LocalDatabase
    {
        private const string Schema =
            "CREATE TABLE IF NOT EXISTS UserConfig (Id INTEGER PRIMARY KEY, WindowsDomain TEXT, WindowsUser TEXT, UICulture TEXT, " +
            "NextReportNum INTEGER NOT NULL DEFAULT -1, UNIQUE(WindowsDomain, WindowsUser));";

        public static SqliteConnection Open()
        {
            SqliteConnection connection = new SqliteConnection("Data Source=" + Settings.DatabasePath);
            connection.Open();
            using (SqliteCommand command = new SqliteCommand(Schema, connection))
            {
                command.ExecuteNonQuery();
            }
            return connection;
        }
    }
}
