/*
 * Reads and writes the per-user row of UserConfig, keyed by Windows domain and user name. GetData
 * looks up the current process's account. Save upserts on the pair stored in the object itself,
 * relying on the table's UNIQUE constraint.
 */
using System;
using Mono.Data.Sqlite;
using TankTest.Common;
using TankTest.Common.Interfaces;

namespace TankTest.DAL
{
    /// <summary>
    /// One user configuration a Windows user, in the local database.
    /// </summary>
    public static class UserConfigProxy
    {
        /// <summary>
        /// The current user's configuration, or null when none is stored.
        /// </summary>
        public static IUserConfig GetData()
        {
            // The UNIQUE pair means at most one row can match, so only the first Read is needed.
            using (SqliteConnection connection = LocalDatabase.Open())
            using (SqliteCommand command = LocalDatabase.Command(connection, "SELECT WindowsDomain, WindowsUser, UICulture, NextReportNum FROM UserConfig WHERE WindowsDomain = @domain AND WindowsUser = @user",
                "@domain", Environment.UserDomainName, "@user", Environment.UserName))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                // With no row stored, the caller gets null and must create the configuration
                // itself.
                if (!reader.Read())
                {
                    return null;
                }
                // Convert handles SQLite's 64-bit integer. The column is NOT NULL with default -1,
                // so it is never DBNull. UICulture may be NULL and stays null.
                return new UserConfig
                {
                    WindowsDomain = reader.GetString(0),
                    WindowsUser = reader.GetString(1),
                    UICulture = reader.IsDBNull(2) ? null : reader.GetString(2),
                    NextReportNum = Convert.ToInt32(reader.GetValue(3))
                };
            }
        }

        /// <summary>
        /// Inserts the configuration, or updates the one stored for the same user.
        /// </summary>
        public static void Save(IUserConfig userConfig)
        {
            // Domain and user come from the object, not from Environment. On a conflict only
            // UICulture and NextReportNum are overwritten, and the row keeps its Id.
            using (SqliteConnection connection = LocalDatabase.Open())
            using (SqliteCommand command = LocalDatabase.Command(connection,
                "INSERT INTO UserConfig (WindowsDomain, WindowsUser, UICulture, NextReportNum) VALUES (@domain, @user, @culture, @next) " +
                "ON CONFLICT(WindowsDomain, WindowsUser) DO UPDATE SET UICulture = excluded.UICulture, NextReportNum = excluded.NextReportNum",
                "@domain", userConfig.WindowsDomain, "@user", userConfig.WindowsUser, "@culture", userConfig.UICulture, "@next", userConfig.NextReportNum))
            {
                // No rows are returned; the object's fields are not changed.
                command.ExecuteNonQuery();
            }
        }
    }
}
