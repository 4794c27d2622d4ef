/*
 * Holds the result of a USB device and driver check: the stage reached, success or error with the
 * exception caught, whether a device is connected and its name and ID, and the driver's status and
 * details.
 */
using System;
using ZalnoVio.Enums;

namespace ZalnoVio.Classes
{
    /// <summary>
    /// The outcome of a USB device and driver check.
    /// </summary>
    public class ConnectionCheckResponse
    {
        public ConnectionCheckResponse()
        {
            // DriverInfo is created up front, so callers can fill its fields without a null check
            // unless they replace it.
            DriverInfo = new DriverInfo();
        }

        public CheckStage CheckStage { get; set; }
        public CheckStatus CheckStatus { get; set; }
        public Exception CheckException { get; set; }
        public ConnectionStatus ConnectionStatus { get; set; }
        public DriverStatus DriverStatus { get; set; }
        public string ConnectedDeviceName { get; set; }
        public string ConnectedDeviceID { get; set; }
        public DriverInfo DriverInfo { get; set; }
    }

    /// <summary>
    /// The signed driver found for the device.
    /// </summary>
    public class DriverInfo
    {
        public string Description { get; set; }
        public string DeviceId { get; set; }
        public string DeviceName { get; set; }
        public string DriverDate { get; set; }
        public string DriverProviderName { get; set; }
        public string DriverVersion { get; set; }
        public string HardWareID { get; set; }
        public string InfName { get; set; }
        public string Manufacturer { get; set; }
    }
}
