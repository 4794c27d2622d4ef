using System.Collections.Generic;
using System.Linq;
using TankTest.Common.Interfaces;
using TankTest.DAL;
using TankTest.Common;

namespace TankTest.BAL
{
    public class ReportController
    {
        #region Fields

        private IReport m_Report;
        /// <summary>
        /// Static, so every constructor replaces it for all instances and for GetNextReportNum.
        /// Calling GetNextReportNum before any constructor runs throws NullReferenceException.
        /// </summary>
        private static IUserConfig m_UserConfig;
        
        #endregion

        #region Constructor

        public ReportController(IUserConfig userConfig)
            : this(userConfig, new Report())
        {
        }

        public ReportController(IUserConfig userConfig, IReport report)
        {
            m_UserConfig = userConfig;
            m_Report = report;
        }

        #endregion

        #region Methods

        public static IList<IReport> GetData()
        {
            var retVal = new List<IReport>();
            foreach (var report in ReportProxy.GetData())
            {
                retVal.Add(report);
            }

            return retVal;
        }

        public static IList<IMeasurementBase> GetMeasurementDetails(string dbFile, IMeasurementBase summaryRecord)
        {
            return MeasurementProxy.GetDetails(dbFile, summaryRecord);
        }

        public static int GetLastReportNumIncrement()
        {
            return ReportProxy.GetLastReportNumIncrement();
        }

        /// <summary>
        /// The number is assigned here with the license prefix and is stored on the report only
        /// when Save runs.
        /// </summary>
        public void InitReport(IReport report, string licenseSerialNum)
        {
            m_Report = report;

            // Each report gets a permanent number
            m_Report.DocumentNumBase = GetNextReportNum(true, licenseSerialNum, true);
        }

        /// <summary>
        /// When userConfigCanOverride, a NextReportNum above -1 is used as is; otherwise the number is
        /// the last increment + 1.
        /// Nothing is reserved, so repeated calls return the same number until a report is saved.
        /// Example: license "ABC", separator "-", pad length 5 and last increment 41 give
        /// "ABC-00042".
        /// </summary>
        public static string GetNextReportNum(bool includePrefix, string licenseSerialNum, bool userConfigCanOverride)
        {
            string reportNum = "";
            int newInc = -1;
            bool withUserConfig = true;
            
            if (userConfigCanOverride && m_UserConfig.NextReportNum > -1)
            {
                newInc = m_UserConfig.NextReportNum;
            }
            else
            {
                // Normal procedure: get count from report table and apply +1 to determine the next number.
                newInc = ReportProxy.GetLastReportNumIncrement() + 1;
            }

            if (includePrefix && withUserConfig)
            {
                reportNum += licenseSerialNum + Settings.ReportNumLicenseSeparator;
            }
            // PadLeft never truncates, so numbers longer than the pad length are kept whole.
            reportNum += newInc.ToString().PadLeft(Settings.ReportNumPadLength, '0');

            return reportNum;
        }

        public void Save()
        {
            ReportProxy.Save(m_Report);
        }

        #endregion
    }
}
