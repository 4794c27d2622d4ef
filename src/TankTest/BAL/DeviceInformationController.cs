using TankTest.Common.Interfaces;
using TankTest.DAL;

namespace TankTest.BAL
{
    public class DeviceInformationController
    {
        /// <summary>
        /// Any failure returns null, like a database without the device information table.
        /// </summary>
        public static IDeviceInformation GetData(string dbFile)
        {
            IDeviceInformation deviceInfo = null;
            try
            {
                deviceInfo = DeviceInformationProxy.GetData(dbFile);
            }
            catch
            {
                //ignore, deviceInfo is already null
            }
            return deviceInfo;
        }
    }
}
