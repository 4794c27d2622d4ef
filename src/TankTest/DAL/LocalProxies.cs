/*
 * Reads and writes the Report and Download tables in the local database. Each call opens and
 * disposes its own connection. Save methods insert when Id is 0 and update otherwise, and always
 * write the resulting row Id back onto the object. DownloadProxy.GetData joins in memory: it reads
 * all downloads, then asks ReportProxy for all reports and attaches them by DownloadId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.Sqlite;
using TankTest.Common;
using TankTest.Common.Interfaces;

namespace TankTest.DAL
{
    public static class ReportProxy
    {
        public static IEnumerable<IReport> GetData()
        {
            List<IReport> reports = new List<IReport>();
            using (SqliteConnection connection = LocalDatabase.Open())
            using (SqliteCommand command = LocalDatabase.Command(connection, "SELECT Id, DownloadId, DocumentNumBase, SiteName, SiteAddress, Operator, GeneratedOn FROM Report ORDER BY Id"))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // NULL DownloadId becomes 0 and NULL GeneratedOn becomes DateTime.MinValue.
                    // The text columns come back as null through the as-casts.
                    reports.Add(new Report
                    {
                        Id = Convert.ToInt32(reader["Id"]),
                        DownloadId = reader.IsDBNull(1) ? 0 : Convert.ToInt32(reader["DownloadId"]),
                        DocumentNumBase = reader["DocumentNumBase"] as string,
                        SiteName = reader["SiteName"] as string,
                        SiteAddress = reader["SiteAddress"] as string,
                        Operator = reader["Operator"] as string,
                        GeneratedOn = reader.IsDBNull(6) ? DateTime.MinValue : reader.GetDateTime(6)
                    });
                }
            }
            return reports;
        }

        /// <summary>The number of reports made so far.</summary>
        public static int GetLastReportNumIncrement()
        {
            // The count covers every row in Report, so an empty table gives 0.
            using (SqliteConnection connection = LocalDatabase.Open())
            using (SqliteCommand command = LocalDatabase.Command(connection, "SELECT COUNT(*) FROM Report"))
            {
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        /// <summary>Updates the report with its Id, or inserts it when its Id is 0.</summary>
        public static void Save(IReport report)
        {
            // Both variants end in a SELECT, so ExecuteScalar yields the row Id either way. For
            // example, a new report gets last_insert_rowid, say 5, and a later Save of the same
            // object takes the UPDATE branch with Id 5. The INSERT text ignores the @id parameter
            // it is also given.
            string sql = report.Id == 0
                ? "INSERT INTO Report (DownloadId, DocumentNumBase, SiteName, SiteAddress, Operator, GeneratedOn) " +
                  "VALUES (@downloadId, @documentNumBase, @siteName, @siteAddress, @operator, @generatedOn); SELECT last_insert_rowid();"
                : "UPDATE Report SET DownloadId = @downloadId, DocumentNumBase = @documentNumBase, SiteName = @siteName, SiteAddress = @siteAddress, " +
                  "Operator = @operator, GeneratedOn = @generatedOn WHERE Id = @id; SELECT @id;";
            using (SqliteConnection connection = LocalDatabase.Open())
            using (SqliteCommand command = LocalDatabase.Command(connection, sql, "@id", report.Id, "@downloadId", report.DownloadId,
                "@documentNumBase", report.DocumentNumBase, "@siteName", report.SiteName, "@siteAddress", report.SiteAddress,
                "@operator", report.Operator, "@generatedOn", report.GeneratedOn))
            {
                // Writing the Id back is what makes a repeated Save update rather than insert a
                // duplicate.
                report.Id = Convert.ToInt32(command.ExecuteScalar());
            }
        }
    }

    public static class DownloadProxy
    {
        /// <summary>Every recorded download, newest first, with the reports made from it.</summary>
        public static List<Download> GetData()
        {
            // DownloadedOn is NOT NULL in the schema, so it is read without a null check.
            // EquipmentNr maps NULL to 0, and LastEntry keeps NULL as a null DateTime.
            List<Download> downloads = new List<Download>();
            using (SqliteConnection connection = LocalDatabase.Open())
            using (SqliteCommand command = LocalDatabase.Command(connection, "SELECT Id, DownloadedOn, FolderName, DbFile, EquipmentNr, LastEntry FROM Download ORDER BY DownloadedOn DESC"))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    downloads.Add(new Download
                    {
                        Id = Convert.ToInt32(reader["Id"]),
                        DownloadedOn = reader.GetDateTime(1),
                        FolderName = reader["FolderName"] as string,
                        DbFile = reader["DbFile"] as string,
                        EquipmentNr = reader.IsDBNull(4) ? 0 : Convert.ToInt32(reader["EquipmentNr"]),
                        LastEntry = reader.IsDBNull(5) ? (DateTime?)null : reader.GetDateTime(5)
                    });
                }
            }
            // This runs after the first connection is closed and opens a second one. A lookup
            // returns an empty sequence for a missing key, so a download without reports gets none
            // added. Reports whose DownloadId is 0 match no download, because rowids start at 1.
            ILookup<int, IReport> reports = ReportProxy.GetData().ToLookup(r => r.DownloadId);
            foreach (Download download in downloads)
            {
                download.Reports.AddRange(reports[download.Id]);
            }
            return downloads;
        }

        /// <summary>Updates the download with its Id, or inserts it when its Id is 0.</summary>
        public static void Save(IDownload download)
        {
            // Same pattern as ReportProxy.Save. A null LastEntry is written as NULL through
            // LocalDatabase.Command.
            string sql = download.Id == 0
                ? "INSERT INTO Download (DownloadedOn, FolderName, DbFile, EquipmentNr, LastEntry) VALUES (@downloadedOn, @folderName, @dbFile, @equipmentNr, @lastEntry); SELECT last_insert_rowid();"
                : "UPDATE Download SET DownloadedOn = @downloadedOn, FolderName = @folderName, DbFile = @dbFile, EquipmentNr = @equipmentNr, LastEntry = @lastEntry WHERE Id = @id; SELECT @id;";
            using (SqliteConnection connection = LocalDatabase.Open())
            using (SqliteCommand command = LocalDatabase.Command(connection, sql, "@id", download.Id, "@downloadedOn", download.DownloadedOn,
                "@folderName", download.FolderName, "@dbFile", download.DbFile, "@equipmentNr", download.EquipmentNr, "@lastEntry", download.LastEntry))
            {
                // The new or existing Id is stored back on the passed object.
                download.Id = Convert.ToInt32(command.ExecuteScalar());
            }
        }
    }
}
