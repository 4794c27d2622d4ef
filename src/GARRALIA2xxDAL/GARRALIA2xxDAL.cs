using System;
using TankTest.BAL;

namespace GARRALIA2xxDAL
{
    /// <summary>A device database read through the program's controllers.</summary>
    public class GARRALIA2xxDAL : IDisposable
    {
        private readonly string m_dbPath;

        public GARRALIA2xxDAL(string dbPath)
        {
            m_dbPath = dbPath;
        }

        /// <summary>The database version (PCInformation.SQLiteVersion), 0 for a database without one.</summary>
        public int GetGarraliaDatabaseVersion()
        {
            return PCInformationController.GetData(m_dbPath)?.SQLiteVersion ?? 0;
        }

        public bool ContainsMeasurements()
        {
            return MeasurementController.GetLastMeasurement(m_dbPath) != null;
        }

        public void Dispose()
        {
        }
    }
}
