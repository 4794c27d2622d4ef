using System;
using TankTest.Common.Interfaces;
using TankTest.DAL;

namespace TankTest.BAL
{
    public class PCInformationController
    {
        /// <summary>
        /// Any failure returns null, for example a database without the hardware-info table, so
        /// callers must handle null.
        /// </summary>
        public static IPCInformation GetData(string dbFile)
        {
            IPCInformation hwInfo = null;
            try
            {
                hwInfo = PCInformationProxy.GetData(dbFile);
            }
            catch
            {
                //ignore, hwInfo is already null
                //for backward compatibility: error if hwInfo table does not exist in database.
            }
            return hwInfo;
        }

        /// <summary>
        /// Save errors are passed on to the caller.
        /// </summary>
        public static void Add(string dbFile, IPCInformation pcInformation)
        {
            try
            {
                PCInformationProxy.Save(dbFile, pcInformation);
            }            
            catch (Exception ex)
            {                
                throw ex;
            }
        }
    }
}
