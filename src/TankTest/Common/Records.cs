/*
 * Plain records for reports, downloads, and the PC and device information. A download also holds
 * its reports so it can summarise them as text. Only the summary property computes anything; every
 * other value is stored as set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TankTest.Common.Interfaces;

namespace TankTest.Common
{
    public class Report : IReport
    {
        public int Id { get; set; }
        public int DownloadId { get; set; }
        public string DocumentNumBase { get; set; }
        public string SiteName { get; set; }
        public string SiteAddress { get; set; }
        public string Operator { get; set; }
        public DateTime GeneratedOn { get; set; }
    }

    public class Download : IDownload
    {
        public Download()
        {
            // Starts empty, so a download with no reports has an empty summary.
            Reports = new List<IReport>();
        }

        public int Id { get; set; }
        public int EquipmentNr { get; set; }
        public DateTime DownloadedOn { get; set; }
        public DateTime? LastEntry { get; set; }
        public string FolderName { get; set; }
        public string DbFile { get; set; }
        public bool Selected { get; set; }
        /// <summary>The reports made from this download.</summary>
        internal List<IReport> Reports { get; set; }

        /// <summary>One line a report: its number, site and date.</summary>
        public string GetReportSummary
        {
            get
            {
                // Example: reports R1 at site A and R2 at site B give two lines, "R1 A (time)" and
                // "R2 B (time)". Each time is formatted with Settings.GridTimestampFormat, and the
                // text is rebuilt on every read.
                return string.Join(System.Environment.NewLine, Reports.Select(r => r.DocumentNumBase + " " + r.SiteName + " (" + r.GeneratedOn.ToString(Settings.GridTimestampFormat) + ")"));
            }
        }
    }

    public class PCInformation : IPCInformation
    {
        public int SQLiteVersion { get; set; }
        public int SoftwareID { get; set; }
    }

    public class DeviceInformation : IDeviceInformation
    {
        public int EquipmentNr { get; set; }
        public int Firmware { get; set; }
        public int Fpga { get; set; }
        public int Kernel { get; set; }
        public long PcbId { get; set; }
        public int PcbNr { get; set; }
        public int PcbIssue { get; set; }
        public DateTime? CalibratedTillDate { get; set; }
    }
}
