/*
 * Contracts for the records passed between the data layer and the screens: a measurement, a
 * report, a download, the PC-side version row and the device's information row. Only getters and
 * setters are declared, except for a download's read-only report summary.
 */
using System;
using TankTest.Common.Enums;

namespace TankTest.Common.Interfaces
{
    public interface IMeasurementBase
    {
        /// <summary>
        /// An Id of 0 marks a measurement not yet stored. MeasurementProxy.Save inserts such a
        /// measurement and writes back its new Id.
        /// </summary>
        int Id { get; set; }
        int TreeNodeId { get; set; }
        DateTime RecordedOn { get; set; }
        SensorChannel SensorChannel { get; set; }
        int DeviceSerialNr { get; set; }
        string SensorSerialNr { get; set; }
        bool IsReference { get; set; }
        double Rms { get; set; }
        /// <summary>Ticked in the grid to take the measurement into a report.</summary>
        bool Selected { get; set; }
    }

    public interface IReport
    {
        int Id { get; set; }
        int DownloadId { get; set; }
        string DocumentNumBase { get; set; }
        string SiteName { get; set; }
        string SiteAddress { get; set; }
        string Operator { get; set; }
        DateTime GeneratedOn { get; set; }
    }

    public interface IDownload
    {
        int Id { get; set; }
        int EquipmentNr { get; set; }
        DateTime DownloadedOn { get; set; }
        DateTime? LastEntry { get; set; }
        string GetReportSummary { get; }
        string FolderName { get; set; }
        string DbFile { get; set; }
        bool Selected { get; set; }
    }

    public interface IPCInformation
    {
        int SQLiteVersion { get; set; }
        int SoftwareID { get; set; }
    }

    public interface IDeviceInformation
    {
        int EquipmentNr { get; set; }
        int Firmware { get; set; }
        int Fpga { get; set; }
        int Kernel { get; set; }
        /// <summary>
        /// A 64-bit number, read from the database with Convert.ToInt64.
        /// </summary>
        long PcbId { get; set; }
        int PcbNr { get; set; }
        int PcbIssue { get; set; }
        /// <summary>
        /// Null when the device database holds no calibration date.
        /// </summary>
        DateTime? CalibratedTillDate { get; set; }
    }
}
