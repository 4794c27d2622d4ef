// INTERIM, REPLACED BY THE DATA LAYER (issue 3): only the members that ReportGenerator,
// ReportDocument and Templates read. Delete this file when the data layer is merged.
using System;

namespace TankTest.Common.Enums
{
    public enum ReportDocumentType
    {
        TestResult
    }
}

namespace TankTest.Common.Interfaces
{
    public interface IMeasurementBase
    {
        DateTime RecordedOn { get; set; }
        int DeviceSerialNr { get; set; }
        string SensorSerialNr { get; set; }
        double Rms { get; set; }
    }

    public interface IReport
    {
        string DocumentNumBase { get; set; }
        string SiteName { get; set; }
        string SiteAddress { get; set; }
        string Operator { get; set; }
    }
}

namespace TankTest.Common
{
    using TankTest.Common.Interfaces;

    public class MeasurementBase : IMeasurementBase
    {
        public DateTime RecordedOn { get; set; }
        public int DeviceSerialNr { get; set; }
        public string SensorSerialNr { get; set; }
        public double Rms { get; set; }
    }

    public class Report : IReport
    {
        public string DocumentNumBase { get; set; }
        public string SiteName { get; set; }
        public string SiteAddress { get; set; }
        public string Operator { get; set; }
    }
}
