/*
 * Looks for an attached USB device through WMI and reports its connection and driver state in a
 * ConnectionCheckResponse. Check builds the response, runs checkConnection against Win32_PnPEntity
 * and, only when asked, checkVersionDetails against Win32_PnPSignedDriver, both matching the same
 * two USB hardware ID prefixes. Each step writes into the one response object and advances its
 * CheckStage, so after a failure the stage shows how far the check got. Exceptions are caught in
 * Check and returned inside the response instead of being thrown.
 */
using ZalnoVio.Classes;
using ZalnoVio.Enums;
using System;
using System.Management;

namespace ZalnoVio
{
    public static class ConnectionChecker
    {
        /// <summary>
        /// Runs the connection and driver-name check only; no version details are read, even when
        /// no device is found.
        /// </summary>
        public static ConnectionCheckResponse Check()
        {
            return Check(false, false);
        }

        /// <summary>
        /// Returns a response in place of throwing: CheckStatus is SUCCESS when every query it ran
        /// finished without exception, otherwise ERROR with the exception stored and the other
        /// fields left as the last completed step set them.
        /// </summary>
        public static ConnectionCheckResponse Check(bool doGetDriverVersionDetails, bool doCheckDriverIfNoDeviceFound)
        {
            ConnectionCheckResponse checkResponse = new ConnectionCheckResponse();

            checkResponse.CheckStage = CheckStage.CHECK_STARTED;

            try
            {
                // Check connection status and device driver.
                checkConnection(ref checkResponse);

                // Check everything, step by step. ConnectionStatus does everything in one query.
                if (doGetDriverVersionDetails == true || (doCheckDriverIfNoDeviceFound == true && checkResponse.ConnectionStatus == ConnectionStatus.NOT_CONNECTED))
                {
                    // Check driver version details.
                    checkVersionDetails(ref checkResponse);
                }

                // Query was OK
                checkResponse.CheckStatus = CheckStatus.SUCCESS;
            }
            catch (Exception ex)
            {
                // Query contained errors
                checkResponse.CheckStatus = CheckStatus.ERROR;
                checkResponse.CheckException = ex;
            }

            return checkResponse;
        }

        /// <summary>
        /// Sets ConnectionStatus and DriverStatus from the first matching Plug and Play entity and
        /// then marks the CONNECTION_CHECKED stage; with no match the NOT_CONNECTED and NOT_FOUND
        /// defaults written first stay in place.
        /// </summary>
        private static void checkConnection(ref ConnectionCheckResponse checkResponse)
        {
            checkResponse.ConnectionStatus = ConnectionStatus.NOT_CONNECTED;
            checkResponse.DriverStatus = DriverStatus.NOT_FOUND;

            // The doubled backslashes reach WQL as an escaped backslash, so LIKE matches a literal
            // USB\VID_ prefix, and the trailing % lets any instance suffix after the product ID
            // match.
            using (ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT Name,PNPDeviceID FROM Win32_PnPEntity WHERE PNPDeviceID LIKE 'USB\\\\VID_0525&PID_A4A2%' OR PNPDeviceID LIKE 'USB\\\\VID_0525&PID_9901%'"))
            {
                // The enumerator is forward-only and results start streaming before the query
                // completes; one pass is enough because the loop reads at most one object.
                mos.Options.ReturnImmediately = true;
                mos.Options.Rewindable = false;
                mos.Options.EnumerateDeep = false;
                mos.Options.EnsureLocatable = false;

                using (ManagementObjectCollection results = mos.Get())
                {
                    foreach (ManagementObject mo in results)
                    {
                        using (mo)
                        {
                            checkResponse.ConnectionStatus = ConnectionStatus.CONNECTED;

                            if (mo["Name"] != null)
                            {
                                checkResponse.ConnectedDeviceName = mo["Name"].ToString();
                            }

                            if (mo["PNPDeviceID"] != null)
                            {
                                checkResponse.ConnectedDeviceID = mo["PNPDeviceID"].ToString();
                            }

                            // A name starting with "GARRALIA2xx" counts as an installed driver. Any other
                            // name for a matching device is reported as UNSTABLE_DRIVER.
                            if (checkResponse.ConnectedDeviceName.StartsWith("GARRALIA2xx"))
                            {
                                checkResponse.DriverStatus = DriverStatus.INSTALLED;
                            }
                            else
                            {
                                checkResponse.DriverStatus = DriverStatus.UNSTABLE_DRIVER;
                            }

                            // Only the first match counts; later matching devices are not
                            // examined.
                            break;
                        }
                    }
                }
            }

            // Not reached when the query or the name test throws, which leaves CheckStage at
            // CHECK_STARTED when Check's catch records the error.
            checkResponse.CheckStage = CheckStage.CONNECTION_CHECKED;
        }

        /// <summary>
        /// Copies driver details from the first signed-driver row for the device into
        /// checkResponse.DriverInfo, leaving a field untouched when WMI returns null for it.
        /// </summary>
        private static void checkVersionDetails(ref ConnectionCheckResponse checkResponse)
        {
            // Rows without a DeviceID are excluded before the same two ID prefixes used for the
            // connection check are matched.
            using (ManagementObjectSearcher mos = new ManagementObjectSearcher("SELECT Description,DeviceID,DeviceName,DriverDate,DriverProviderName,DriverVersion,HardWareID,InfName,Manufacturer FROM Win32_PnPSignedDriver WHERE DeviceID IS NOT NULL AND (DeviceID LIKE 'USB\\\\VID_0525&PID_A4A2%' OR DeviceID LIKE 'USB\\\\VID_0525&PID_9901%')"))
            {
                using (ManagementObjectCollection results = mos.Get())
                {
                    foreach (ManagementObject mo in results)
                    {
                        using (mo)
                        {
                            if (mo["Description"] != null)
                            {
                                checkResponse.DriverInfo.Description = mo["Description"].ToString();
                            }

                            if (mo["DeviceID"] != null)
                            {
                                checkResponse.DriverInfo.DeviceId = mo["DeviceID"].ToString();
                            }

                            if (mo["DeviceName"] != null)
                            {
                                checkResponse.DriverInfo.DeviceName = mo["DeviceName"].ToString();
                            }

                            if (mo["DriverDate"] != null)
                            {
                                checkResponse.DriverInfo.DriverDate = mo["DriverDate"].ToString();
                            }

                            if (mo["DriverProviderName"] != null)
                            {
                                checkResponse.DriverInfo.DriverProviderName = mo["DriverProviderName"].ToString();
                            }

                            if (mo["DriverVersion"] != null)
                            {
                                checkResponse.DriverInfo.DriverVersion = mo["DriverVersion"].ToString();
                            }

                            if (mo["HardWareID"] != null)
                            {
                                checkResponse.DriverInfo.HardWareID = mo["HardWareID"].ToString();
                            }

                            if (mo["InfName"] != null)
                            {
                                checkResponse.DriverInfo.InfName = mo["InfName"].ToString();
                            }

                            if (mo["Manufacturer"] != null)
                            {
                                checkResponse.DriverInfo.Manufacturer = mo["Manufacturer"].ToString();
                            }

                            // Performed all checks, end status.
                            checkResponse.CheckStage = CheckStage.CHECK_ENDED;

                            break;
                        }
                    }
                }
            }
        }
    }
}
