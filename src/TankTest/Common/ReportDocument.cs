using System;
using System.Collections.Generic;
using System.Linq;
using TankTest.Common.Interfaces;

namespace TankTest.Common
{
    /// <summary>
    /// What one report is made from: the report (number, site, operator), the template, and per
    /// channel the chosen measurement (its summary and per-second details) and its reference.
    /// </summary>
    public class ReportDocument : IReportDocument
    {
        public IReport Report { get; set; }
        public string TemplateFilePath { get; set; }
        public DateTime GeneratedOn { get; set; }
        public string DocumentNum => Report.DocumentNumBase;
        public IMeasurementBase SummaryRecordRed { get; set; }
        public IMeasurementBase SummaryRecordBlack { get; set; }
        public IList<IMeasurementBase> MeasurementsRed { get; set; }
        public IList<IMeasurementBase> MeasurementsBlack { get; set; }
        public IMeasurementBase ReferenceRed { get; set; }
        public IMeasurementBase ReferenceBlack { get; set; }

        /// <summary>
        /// Tight when at least one channel has both a reference and measurements, and in every
        /// such channel no measurement exceeds the safety limit (reference Rms +
        /// Settings.SafetyTolerance).
        /// </summary>
        public bool DetermineIfTight()
        {
            var red = IsTight(MeasurementsRed, ReferenceRed);
            var black = IsTight(MeasurementsBlack, ReferenceBlack);
            return red != false && black != false && (red == true || black == true);
        }

        /// <summary>
        /// Null when the channel can't be checked.
        /// </summary>
        private static bool? IsTight(IList<IMeasurementBase> measurements, IMeasurementBase reference)
        {
            if (reference == null || measurements == null || measurements.Count == 0)
            {
                return null;
            }
            return measurements.All(m => m.Rms <= reference.Rms + Settings.SafetyTolerance);
        }
    }
}
