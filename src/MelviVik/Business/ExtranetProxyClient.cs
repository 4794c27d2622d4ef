/*
 * Builds update requests for the extranet service and returns the server's reply. Both public
 * methods fill a request from the running application's version, the configured software code, and
 * the license serial and update license number. They send it through the single ExtranetProxy made
 * in the constructor and unwrap the first returned object. A reply whose status is not OK becomes
 * an exception carrying the server's message, so callers get either an UpdateRequestResponse or an
 * exception.
 */
namespace MelviVik.Business
{
    using System;
    using GARRALIA.SharedClasses;
    using MelviVik.Helpers;
    using MelviVik.License;
    using SingletonLogger.Logger;
    using WebserviceInterface;
    using Enums = GARRALIA.SharedClasses.Enums;

    public class ExtranetProxyClient
    {
        /// <summary>
        /// Created once per client from the credentials, the application name and the debug-trace
        /// setting, then reused for every request this client sends.
        /// </summary>
        private ExtranetProxy m_Extranet;

        private string m_UserName;
        private string m_Password;
        private string m_CustomLicenseFilePath;

        /// <summary>
        /// Passes an empty custom license path to the full constructor.
        /// </summary>
        public ExtranetProxyClient(string _UserName,
                                   string _Password)
            : this(_UserName, _Password, "")
        {
        }

        /// <summary>
        /// for updating of custom made GARRALIA270s (NON standard PC) 
        /// provide user name and password
        /// provide custom license file full path.
        ///  - validation of serial number is different
        /// </summary>
        /// <param name="_UserName">_UserName</param>
        /// <param name="_Password">_Password</param>
        /// <param name="_CustomLicenseFilePath">absolute path of license file.</param>
        public ExtranetProxyClient(string _UserName,
                                   string _Password,
                                   string _CustomLicenseFilePath)
        {
            m_UserName = _UserName;
            m_Password = _Password;
            m_CustomLicenseFilePath = _CustomLicenseFilePath;

            m_Extranet = new ExtranetProxy(m_UserName, m_Password, General.GetAppName(),
                                           Properties.Settings.Default.Extranet_Debug_Trace_Enabled);
        }

        private ExtranetProxy Extranet
        {
            get { return m_Extranet; }
        }

        public UpdateRequestResponse CreateSoftwareUpdateRequest(Enums.Environment _environment)
        {
            ExtranetResponse response;
            UpdateRequestResponse requestResponse;
            SoftwareUpdateRequest request = new SoftwareUpdateRequest();

            int thisVersion = General.GetAppVersion();
            LogClient.Write("Current software version: " + thisVersion, Log.Level.DBG);
            // The LicenseLogic instance is built from the custom license path before the static
            // serial and update license number are read below.
            LicenseLogic lc = new LicenseLogic(m_CustomLicenseFilePath);

            request.environment = _environment;
            request.requestingSoftwareInfo.softwareCode = Properties.Settings.Default.App_SoftwareCode;
            request.requestingSoftwareInfo.versionNo = thisVersion;
            request.requestingSoftwareInfo.serialNo = LicenseLogic.p_Serial;
            // The update license number is converted to a 64-bit integer here, so a conversion
            // failure reaches the caller before anything is sent.
            request.requestingSoftwareInfo.licenseNo = Convert.ToInt64(LicenseLogic.p_UpdateLicenceNumber);

            response = Extranet.CreateUpdateRequest(request);

            // Any status other than OK becomes a plain Exception whose text is the server's
            // message, and nothing is returned.
            if (response.status != ExtranetResponse.Status.OK)
            {
                throw new Exception(response.message);
            }
            else
            {
                // Only the first returned object is used; the cast throws InvalidCastException if
                // it is not an UpdateRequestResponse.
                requestResponse = (UpdateRequestResponse)response.objects[0];
            }
            return requestResponse;
        }

        /// <summary>
        /// Follows the same path as CreateSoftwareUpdateRequest, but the request also carries the
        /// device info, the force flag and a second software block for what is being updated.
        /// </summary>
        public UpdateRequestResponse CreateDeviceUpdateRequest(GARRALIA270DeviceInfo _deviceInfo,
                                                        Enums.Environment _environment,
                                                        bool _forceUpdate)
        {
            ExtranetResponse response;
            UpdateRequestResponse requestResponse;
            HardwareUpdateRequest request = new HardwareUpdateRequest();

            int thisVersion = General.GetAppVersion();
            LogClient.Write("Current software version: " + thisVersion, Log.Level.DBG);
            LicenseLogic lc = new LicenseLogic(m_CustomLicenseFilePath);

            request.environment = _environment;
            request.forceUpdate = _forceUpdate;
            request.requestingSoftwareInfo.softwareCode = Properties.Settings.Default.App_SoftwareCode;
            request.requestingSoftwareInfo.versionNo = thisVersion;
            request.requestingSoftwareInfo.serialNo = LicenseLogic.p_Serial;
            request.requestingSoftwareInfo.licenseNo = Convert.ToInt64(LicenseLogic.p_UpdateLicenceNumber);

            request.updatingSoftwareInfo.softwareCode = Properties.Settings.Default.App_SoftwareCode;
            // The updating block carries a fixed version of 3, while the requesting block above
            // carries the running version.
            request.updatingSoftwareInfo.versionNo = 3;

            request.deviceInfo = _deviceInfo;

            response = Extranet.CreateUpdateRequest(request);

            if (response.status != ExtranetResponse.Status.OK)
            {
                throw new Exception(response.message);
            }
            else
            {
                requestResponse = (UpdateRequestResponse)response.objects[0];
            }

            return requestResponse;
        }
    }
}
