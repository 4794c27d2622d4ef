/*
 * Reads and writes the tables of one device SQLite database file, whose path every method takes.
 * Each call opens its own connection through LocalDatabase.OpenDevice, runs one parameterised
 * command, and disposes the connection, command and reader before returning, so no state is kept
 * between calls. TreeNodeProxy reads the test tree as a flat list. MeasurementProxy reads, expands
 * and stores measurements, and the two information proxies read or replace their single rows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Mono.Data.Sqlite;
using TankTest.Common;
using TankTest.Common.Enums;
using TankTest.Common.Interfaces;

namespace TankTest.DAL
{
    /// <summary>The test structure of a device database.</summary>
    public static class TreeNodeProxy
    {
        /// <summary>The flat list of tree nodes, ordered by parent and order.</summary>
        public static TreeNodeList GetData(string dbFile)
        {
            TreeNodeList treeNodes = new TreeNodeList();
            // Order is quoted because it is an SQL keyword. Rows come grouped by parent and,
            // within one parent, sorted by their order.
            using (SqliteConnection connection = LocalDatabase.OpenDevice(dbFile))
            using (SqliteCommand command = LocalDatabase.Command(connection, "SELECT Id, ParentId, Name, Key, \"Order\" FROM TreeNode ORDER BY ParentId, \"Order\""))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // A null Order becomes 0. Children, Measurements and Depth are left as
                    // constructed, so callers build the hierarchy from ParentId.
                    treeNodes.Add(new TreeNode
                    {
                        Id = Convert.ToInt32(reader["Id"]),
                        ParentId = Convert.ToInt32(reader["ParentId"]),
                        Name = reader["Name"] as string,
                        Key = reader["Key"] as string,
                        Order = reader.IsDBNull(4) ? 0 : Convert.ToInt32(reader["Order"])
                    });
                }
            }
            return treeNodes;
        }

        /// <summary>
        /// True when the database has the tree node table and every node that is not a root (parent
        /// 0) has an existing parent; false, not an error, otherwise.
        /// </summary>
        public static bool HasValidTreeNodeStructure(string dbFile)
        {
            try
            {
                // Any failure while reading, such as a missing table or a value that does not
                // convert, is caught below and gives false.
                List<TreeNode> treeNodes = GetData(dbFile);
                HashSet<int> ids = new HashSet<int>(treeNodes.Select(t => t.Id));
                // Example: nodes 1 (parent 0), 2 (parent 1) and 3 (parent 9) give false, since no
                // node has Id 9. An empty table gives true.
                return treeNodes.All(t => t.ParentId == 0 || ids.Contains(t.ParentId));
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    public static class MeasurementProxy
    {
        /// <summary>
        /// Read relies on this column order: RecordedOn is index 2, DeviceSerialNr 4, IsReference 6
        /// and Rms 7.
        /// </summary>
        private const string SelectMeasurements = "SELECT Id, TreeNodeId, RecordedOn, SensorChannel, DeviceSerialNr, SensorSerialNr, IsReference, Rms, RMSValues FROM Measurement";

        public static IEnumerable<IMeasurementBase> GetSummaries(string dbFile)
        {
            // Returns the oldest first. Each item is a DynamicMeasurement that carries its RMS
            // text.
            return Read(dbFile, SelectMeasurements + " ORDER BY RecordedOn");
        }

        /// <summary>The latest recorded measurement, or null when there is none.</summary>
        public static IMeasurementBase GetLastMeasurement(string dbFile)
        {
            // Descending order with LIMIT 1 reads just the row with the latest RecordedOn.
            return Read(dbFile, SelectMeasurements + " ORDER BY RecordedOn DESC LIMIT 1").FirstOrDefault();
        }

        /// <summary>
        /// The RMS values of a summary record, one measurement a second from its start.
        /// </summary>
        public static IList<IMeasurementBase> GetDetails(string dbFile, IMeasurementBase summaryRecord)
        {
            // Single throws when no row has the summary's Id.
            DynamicMeasurement summary = Read(dbFile, SelectMeasurements + " WHERE Id = @id", "@id", summaryRecord.Id).Single();
            List<IMeasurementBase> details = new List<IMeasurementBase>();
            // A null or empty text gives no details, and empty entries between doubled separators
            // are dropped.
            string[] values = (summary.RMSValues ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < values.Length; i++)
            {
                // Example: RMSValues "0.5;0.7" recorded at 10:00:00 give two details, 10:00:00
                // with Rms 0.5 and 10:00:01 with Rms 0.7. Both carry the summary's Id and have
                // Selected false, and values are parsed with the invariant culture, so the decimal
                // separator is a point.
                details.Add(new MeasurementBase
                {
                    Id = summary.Id,
                    TreeNodeId = summary.TreeNodeId,
                    RecordedOn = summary.RecordedOn.AddSeconds(i),
                    SensorChannel = summary.SensorChannel,
                    DeviceSerialNr = summary.DeviceSerialNr,
                    SensorSerialNr = summary.SensorSerialNr,
                    IsReference = summary.IsReference,
                    Rms = double.Parse(values[i], CultureInfo.InvariantCulture)
                });
            }
            return details;
        }

        /// <summary>Updates the measurement with its Id, or inserts it when its Id is 0.</summary>
        public static void Save(string dbFile, IMeasurementBase measurement)
        {
            // An insert ends with last_insert_rowid and an update with the given Id, so the scalar
            // read below is the stored row's Id either way.
            string sql = measurement.Id == 0
                ? "INSERT INTO Measurement (TreeNodeId, RecordedOn, SensorChannel, DeviceSerialNr, SensorSerialNr, IsReference, Rms, RMSValues) " +
                  "VALUES (@treeNodeId, @recordedOn, @sensorChannel, @deviceSerialNr, @sensorSerialNr, @isReference, @rms, @rmsValues); SELECT last_insert_rowid();"
                : "UPDATE Measurement SET TreeNodeId = @treeNodeId, RecordedOn = @recordedOn, SensorChannel = @sensorChannel, DeviceSerialNr = @deviceSerialNr, " +
                  "SensorSerialNr = @sensorSerialNr, IsReference = @isReference, Rms = @rms, RMSValues = COALESCE(@rmsValues, RMSValues) WHERE Id = @id; SELECT @id;";
            // Only a DynamicMeasurement supplies RMS text. For any other measurement @rmsValues is
            // null, so an update's COALESCE keeps the stored RMSValues and an insert stores null.
            DynamicMeasurement dynamicMeasurement = measurement as DynamicMeasurement;
            // Parameters go to LocalDatabase.Command as name and value pairs. The channel is
            // stored as its number and IsReference as 1 or 0.
            using (SqliteConnection connection = LocalDatabase.OpenDevice(dbFile))
            using (SqliteCommand command = LocalDatabase.Command(connection, sql, "@id", measurement.Id, "@treeNodeId", measurement.TreeNodeId,
                "@recordedOn", measurement.RecordedOn, "@sensorChannel", (int)measurement.SensorChannel, "@deviceSerialNr", measurement.DeviceSerialNr,
                "@sensorSerialNr", measurement.SensorSerialNr, "@isReference", measurement.IsReference ? 1 : 0, "@rms", measurement.Rms,
                "@rmsValues", dynamicMeasurement != null ? dynamicMeasurement.RMSValues : null))
            {
                // After an insert, this writes the new Id back into the caller's object. Updating
                // an Id that has no row changes nothing and still returns that Id.
                measurement.Id = Convert.ToInt32(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// Runs one query and maps every row to a DynamicMeasurement using the column indexes of
        /// SelectMeasurements. A query with no rows gives an empty list.
        /// </summary>
        private static List<DynamicMeasurement> Read(string dbFile, string sql, params object[] parameters)
        {
            List<DynamicMeasurement> measurements = new List<DynamicMeasurement>();
            using (SqliteConnection connection = LocalDatabase.OpenDevice(dbFile))
            using (SqliteCommand command = LocalDatabase.Command(connection, sql, parameters))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // A null DeviceSerialNr, IsReference or Rms becomes 0, false or 0
                    // respectively.
                    measurements.Add(new DynamicMeasurement
                    {
                        Id = Convert.ToInt32(reader["Id"]),
                        TreeNodeId = Convert.ToInt32(reader["TreeNodeId"]),
                        RecordedOn = reader.GetDateTime(2),
                        SensorChannel = (SensorChannel)Convert.ToInt32(reader["SensorChannel"]),
                        DeviceSerialNr = reader.IsDBNull(4) ? 0 : Convert.ToInt32(reader["DeviceSerialNr"]),
                        SensorSerialNr = reader["SensorSerialNr"] as string,
                        IsReference = !reader.IsDBNull(6) && Convert.ToInt32(reader["IsReference"]) != 0,
                        Rms = reader.IsDBNull(7) ? 0 : Convert.ToDouble(reader["Rms"]),
                        RMSValues = reader["RMSValues"] as string
                    });
                }
            }
            return measurements;
        }
    }

    public static class PCInformationProxy
    {
        /// <summary>The database's version row, or null; a database without the table throws.</summary>
        public static IPCInformation GetData(string dbFile)
        {
            using (SqliteConnection connection = LocalDatabase.OpenDevice(dbFile))
            using (SqliteCommand command = LocalDatabase.Command(connection, "SELECT SQLiteVersion, SoftwareID FROM PCInformation LIMIT 1"))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                if (!reader.Read())
                {
                    return null;
                }
                return new PCInformation { SQLiteVersion = Convert.ToInt32(reader["SQLiteVersion"]), SoftwareID = Convert.ToInt32(reader["SoftwareID"]) };
            }
        }

        /// <summary>Replaces the database's version row.</summary>
        public static void Save(string dbFile, IPCInformation pcInformation)
        {
            // DELETE and INSERT run as one command, so when both succeed the given row is the only
            // row left in the table.
            using (SqliteConnection connection = LocalDatabase.OpenDevice(dbFile))
            using (SqliteCommand command = LocalDatabase.Command(connection, "DELETE FROM PCInformation; INSERT INTO PCInformation (SQLiteVersion, SoftwareID) VALUES (@version, @softwareId)",
                "@version", pcInformation.SQLiteVersion, "@softwareId", pcInformation.SoftwareID))
            {
                command.ExecuteNonQuery();
            }
        }
    }

    public static class DeviceInformationProxy
    {
        /// <summary>The device's information row, or null when there is none.</summary>
        public static IDeviceInformation GetData(string dbFile)
        {
            // LIMIT 1 reads only the first row, even if the table holds more.
            using (SqliteConnection connection = LocalDatabase.OpenDevice(dbFile))
            using (SqliteCommand command = LocalDatabase.Command(connection, "SELECT EquipmentNr, Firmware, Fpga, Kernel, PcbId, PcbNr, PcbIssue, CalibratedTillDate FROM DeviceInformation LIMIT 1"))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                if (!reader.Read())
                {
                    return null;
                }
                // Only CalibratedTillDate may be null, in which case it becomes a null date. The
                // other columns are converted as they stand.
                return new DeviceInformation
                {
                    EquipmentNr = Convert.ToInt32(reader["EquipmentNr"]),
                    Firmware = Convert.ToInt32(reader["Firmware"]),
                    Fpga = Convert.ToInt32(reader["Fpga"]),
                    Kernel = Convert.ToInt32(reader["Kernel"]),
                    PcbId = Convert.ToInt64(reader["PcbId"]),
                    PcbNr = Convert.ToInt32(reader["PcbNr"]),
                    PcbIssue = Convert.ToInt32(reader["PcbIssue"]),
                    CalibratedTillDate = reader.IsDBNull(7) ? (DateTime?)null : reader.GetDateTime(7)
                };
            }
        }
    }
}
