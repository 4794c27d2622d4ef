/*
 * Asks a remote extranet service whether a newer build of the running application exists and, if
 * one does, opens an updater window on a thread of its own.
 * SoftwareUpdater.CheckForSoftwareUpdates reads the version of the given assembly and packs it
 * into one integer with VersionToInt. It sends that integer through
 * ExtranetProxyClient.CreateSoftwareUpdateRequest, which builds a fresh proxy and request and
 * returns the first response object. The outcome is reported through OnUpdateChecked as no,
 * optional or required update, and an available update then starts a ThreadForm.
 * CreateDeviceUpdateRequest reuses the proxy, code name, version and environment stored by an
 * earlier CreateSoftwareUpdateRequest call.
 */
using System;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Threading;
using System.Text;
using System.Windows.Forms;
using System.IO;

using GARRALIA.SharedClasses;

namespace GARRALIA
{
    /// <summary>
    /// Wrapper object for the proxy server on Extranet.
    /// </summary>
    public class ExtranetProxyClient
    {
        /// <summary>
        /// Assigned only in CreateSoftwareUpdateRequest, so it stays null until that method has run
        /// at least once; CreateDeviceUpdateRequest depends on it.
        /// </summary>
        private WebserviceInterface.ExtranetProxy m_Extranet;
        private string m_UserName, m_Password;

        // events
        public event OnLogMessageEventHandler LogMessage;

        /// <summary>
        /// Raises LogMessage only when a handler is attached, so logging is silently dropped if
        /// nobody subscribes.
        /// </summary>
        protected virtual void OnLogMessage(LogEventArgs e)
        {
            if (LogMessage != null)
                LogMessage(this, e);
        }
       
        /// <summary>
        /// Keeps the given extranet user name and password.
        /// </summary>
        public ExtranetProxyClient(string _UserName, string _Password)
        {
            m_UserName = _UserName;
            m_Password = _Password;   
        }

        #region PrivateMembers
        /// <summary>
        /// These three fields are overwritten by CreateSoftwareUpdateRequest and then read by
        /// CreateDeviceUpdateRequest, which takes no version, code or environment of its own.
        /// </summary>
        int _applicationVersion;
        SharedClasses.Enums.SoftwareCode _applicationCodeName;

        SharedClasses.Enums.Environment _environment;
        #endregion

        #region Properties
        /// <summary>
        /// The current app version.
        /// </summary>
        public int ApplicationVersion
        {
            get { return _applicationVersion; }
            set { _applicationVersion = value; }
        }			

        /// <summary>
        /// The app name, for the stored procedure calls.
        /// </summary>
        public SharedClasses.Enums.SoftwareCode ApplicationCodeName
        {
            get { return _applicationCodeName; }
            set { _applicationCodeName = value; }
        }			

        /// <summary>
        /// The current environment.
        /// </summary>
        public SharedClasses.Enums.Environment Environment
        {
            get { return _environment; }
            set { _environment = value; }
        }		
	
        #endregion
       
        #region CreateSoftwareUpdateRequest
        /// <summary>
        /// The parameters share their names with the properties; the method stores them in the
        /// backing fields first so that later device requests see the same values.
        /// </summary>
        public SharedClasses.UpdateRequestResponse CreateSoftwareUpdateRequest(SharedClasses.Enums.SoftwareCode ApplicationCodeName, int ApplicationVersion,
            SharedClasses.Enums.Environment Environment)
        {
            _applicationCodeName = ApplicationCodeName;
            _applicationVersion = ApplicationVersion;
            _environment = Environment;

            // A new proxy replaces any earlier one on every call; its debug flag is true when the
            // App_Debug setting is on or a debugger is attached.
            m_Extranet = new WebserviceInterface.ExtranetProxy("", "",
                _applicationCodeName.ToString(), TankTest.Properties.TankTestReporter.Default.App_Debug || System.Diagnostics.Debugger.IsAttached);

            // call the proxy
            SharedClasses.ExtranetResponse extranetResponse;

            SharedClasses.SoftwareUpdateRequest softwareUpdateRequest 
                = new SharedClasses.SoftwareUpdateRequest();
                
           OnLogMessage(new LogEventArgs("Current software version: " + _applicationVersion.ToString(), SingletonLogger.Logger.Log.Level.info));

            softwareUpdateRequest.environment = _environment;

            softwareUpdateRequest.requestingSoftwareInfo.softwareCode = _applicationCodeName;
            softwareUpdateRequest.requestingSoftwareInfo.versionNo = _applicationVersion;
            // Serial and licence number come from the static licence logic; if the licence number
            // cannot be converted to a 64-bit value, the conversion exception leaves this method
            // before any request is sent.
            softwareUpdateRequest.requestingSoftwareInfo.serialNo = TankTest.License.LicenseLogic.p_Serial;
            softwareUpdateRequest.requestingSoftwareInfo.licenseNo = Convert.ToInt64(TankTest.License.LicenseLogic.p_UpdateLicenceNumber);

            extranetResponse = Extranet.CreateUpdateRequest(softwareUpdateRequest);
            // Any status other than OK becomes a plain Exception carrying the service's message,
            // which CheckForSoftwareUpdates catches and logs.
            if (extranetResponse.status != SharedClasses.ExtranetResponse.Status.OK)
                throw new Exception(extranetResponse.message);

            // Only the first returned object is used; an empty list or an object of another type
            // makes this line throw.
            return (SharedClasses.UpdateRequestResponse) extranetResponse.objects[0];
        }
        #endregion

        /// <summary>
        /// Describes the caller with the stored code name and version rather than with parameters,
        /// so these fields must be set first, either by a software request or through the public
        /// properties.
        /// </summary>
        public SharedClasses.UpdateRequestResponse CreateDeviceUpdateRequest(SharedClasses.GARRALIADeviceInfo _deviceInfo)
        {
            // call the proxy
            SharedClasses.ExtranetResponse extranetResponse;

            SharedClasses.HardwareUpdateRequest hardwareUpdateRequest
                = new SharedClasses.HardwareUpdateRequest();

			// Logs the stored version, which is 0 if neither a software request nor the
			// ApplicationVersion setter has run.
			OnLogMessage(new LogEventArgs("Current software version: " + _applicationVersion.ToString(), SingletonLogger.Logger.Log.Level.info));

            hardwareUpdateRequest.environment = _environment;

            hardwareUpdateRequest.requestingSoftwareInfo.softwareCode = _applicationCodeName;
            hardwareUpdateRequest.requestingSoftwareInfo.versionNo = _applicationVersion;
            // Serial and licence number are sent as zero for device requests, unlike the software
            // request, which uses the licence values.
            hardwareUpdateRequest.requestingSoftwareInfo.serialNo = 0L;
            hardwareUpdateRequest.requestingSoftwareInfo.licenseNo = 0L;

            // The updating-software block repeats the requesting code and version; only deviceInfo
            // distinguishes what is being updated.
            hardwareUpdateRequest.updatingSoftwareInfo.softwareCode = _applicationCodeName;
            hardwareUpdateRequest.updatingSoftwareInfo.versionNo = _applicationVersion;

            hardwareUpdateRequest.deviceInfo = _deviceInfo;

            extranetResponse = Extranet.CreateUpdateRequest(hardwareUpdateRequest);
            if (extranetResponse.status != SharedClasses.ExtranetResponse.Status.OK)
                throw new Exception(extranetResponse.message);

            return (SharedClasses.UpdateRequestResponse)extranetResponse.objects[0];
        }

		private WebserviceInterface.ExtranetProxy Extranet
        {
            get { return m_Extranet; }
        }
    }

    /// <summary>
    /// Checks for software updates.
    /// </summary>
    public class SoftwareUpdater
    {
        // one object instance per application
        private ExtranetProxyClient _extranet;

        // update result
        private delegate void ShowUpdaterDelegate(UpdateCheck updateCheck, SharedClasses.UpdateRequestResponse updateResponse);

        /// <summary>
        /// Carried in UpdateEventArgs so subscribers can tell no update, an optional update and a
        /// required update apart.
        /// </summary>
        public enum UpdateCheck
        {
            NoUpdates,
            OptionalUpdate,
            RequiredUpdate
        }

        // for UI . .
        public event OnUpdateCheckedEventHandler OnUpdateChecked;

        /// <summary>
        /// Raised synchronously on the thread that calls CheckForSoftwareUpdates, so handlers run
        /// before the updater window is started.
        /// </summary>
        protected virtual void UpdateChecked(UpdateEventArgs e)
        {
            if (OnUpdateChecked != null)
                OnUpdateChecked(this, e);
        }
        // for UI . .    
            
        #region Private Members
        bool _softwareUpdateAvailable, _softwareUpdateRequired;
        /// <summary>
        /// These fields are filled during CheckForSoftwareUpdates and read afterwards by the
        /// Assembly* properties and ShowUpdater.
        /// </summary>
        string _updateFolder;
        /// <summary>
        /// Holds the assembly's dotted version at first and is then rewritten from the packed
        /// integer, so both version strings share one format.
        /// </summary>
        string _localVersion;
        int _ilocalVersion;
        string _serverVersion;
        Assembly _assembly;
		SharedClasses.Enums.SoftwareCode _applicationCodeName;
		SharedClasses.Enums.Environment _environment;
        #endregion

        #region Properties
        /// <summary>
        /// Is software update available?
        /// </summary>
        public bool SoftwareUpdateAvailable
        {
            get { return _softwareUpdateAvailable; }			
        }

        /// <summary>
        /// Is software update required?
        /// </summary>
        public bool SoftwareUpdateRequired
        {
            get { return _softwareUpdateRequired; }
        }

        private SharedClasses.Enums.SoftwareCode ApplicationCodeName
        {
            get { return _applicationCodeName; }
        }

        private SharedClasses.Enums.Environment Environment
        {
            get { return _environment; }
        }
        #endregion

        /// <summary>
        /// Being private, this constructor makes the folder-taking constructor the only way to
        /// create an updater.
        /// </summary>
        private SoftwareUpdater()
        {
        }

        /// <summary>
        /// Creates an updater for the given update folder.
        /// </summary>
        /// <param name="UpdateFolder">The name of the update folder on the server.</param>
        public SoftwareUpdater(string UpdateFolder)
        {
            _updateFolder = UpdateFolder;

            // The proxy client is given null credentials; none of its shown requests read them.
            _extranet = new ExtranetProxyClient(null, null);
        }

        /// <summary>
        /// Returns an empty string when the assembly has no product attribute; it reads _assembly,
        /// so it only works after CheckForSoftwareUpdates has set it.
        /// </summary>
        private string AssemblyProduct
        {
            get
            {
                object[] attributes = _assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyProductAttribute)attributes[0]).Product;
            }
        }

        private string AssemblyCompany
        {
            get 
            {
                object[] attributes = _assembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCompanyAttribute)attributes[0]).Company;
            }
        }

        private Version AssemblyVersion
        {
            get 
            {
                return _assembly.GetName().Version;
            }
        }

        /// <summary>
        /// The steps run in order: remember the assembly, pack its version, ask the service, pick
        /// the first update image, raise the event, then open the window.
        /// </summary>
        public void CheckForSoftwareUpdates(SharedClasses.Enums.SoftwareCode ApplicationCodeName, 
            SharedClasses.Enums.Environment Environment, Assembly Assembly, bool _isStartupCheck)
        {
            // Every failure (service error, bad response, version overflow) is logged and swallowed
            // here, so in those cases no UpdateChecked event is raised and no updater window opens.
            try
            {
                _assembly = Assembly;

                _applicationCodeName                = ApplicationCodeName;
                _localVersion                       = AssemblyVersion.ToString();
                _ilocalVersion                      = VersionToInt(AssemblyVersion);
                _environment                        = Environment;

                SharedClasses.UpdateRequestResponse _response;
                _response = _extranet.CreateSoftwareUpdateRequest(_applicationCodeName, _ilocalVersion, _environment);

                SingletonLogger.Logger.Log.Instance.LogMsg(
                    _response.friendlyMessage, SingletonLogger.Logger.Log.Level.info);

                // if no update (all versions 0 indicates this)
                if (_response.updateImages.Count == 0)
                {
                    SingletonLogger.Logger.Log.Instance.LogMsg("No software update available.", SingletonLogger.Logger.Log.Level.info);

                    _softwareUpdateAvailable = false;

                    // Blocks the calling thread for one second before the NoUpdates event is
                    // raised.
                    Thread.Sleep(1000);
                    UpdateChecked(new UpdateEventArgs(UpdateCheck.NoUpdates, _isStartupCheck));
                    return;
                }

                // Only the first image is considered, even if the service returns several.
                SharedClasses.UpdateImage _updateImage 
                    = _response.updateImages[0];

                _softwareUpdateAvailable = true;
                // Set only when an update is available; on the no-update path it keeps its value
                // from any earlier check.
                _softwareUpdateRequired = _updateImage.updateRequired;

                string _absFilePath = Path.Combine(_updateFolder, _updateImage.fileName);

                _localVersion       = VersionToString(_ilocalVersion);
                _serverVersion      = VersionToString(_updateImage.version);

                // update message
                if (_softwareUpdateRequired)
                {
                    SingletonLogger.Logger.Log.Instance.LogMsg(
                        "A REQUIRED software update (version " + _updateImage.version.ToString() + ") is available.",
                        SingletonLogger.Logger.Log.Level.debug);

                    UpdateChecked(new UpdateEventArgs(UpdateCheck.RequiredUpdate,
                        _isStartupCheck, _serverVersion, _response));
                }
                else
                {
                    SingletonLogger.Logger.Log.Instance.LogMsg(
                        "An OPTIONAL software update (version " + _updateImage.version.ToString() + ") is available.",
                        SingletonLogger.Logger.Log.Level.debug);

                    UpdateChecked(new UpdateEventArgs(UpdateCheck.OptionalUpdate,
                        _isStartupCheck, _serverVersion, _response));
                }

				// Runs for both optional and required updates, after the event handlers have
				// returned.
				ShowUpdater(_response);
            }
            catch (Exception ex)
            {
                // critical but need to continue !
                SingletonLogger.Logger.Log.Instance.LogMsg("Software update check failed: " + ex.Message, SingletonLogger.Logger.Log.Level.ERROR);
            }
        }

        /// <summary>
        /// Convert concatenated version number to dotted version.
        /// </summary>
        /// <param name="Version"></param>
        /// <returns></returns>
        private string VersionToString(int Version)
        {
            // Reverses VersionToInt: pads the number to nine digits, then takes the last eight as
            // 2, 4 and 2 digits while the greedy first group keeps all leading digits as the major
            // number.
            string sResult = "";

            string s = Version.ToString();
            if (s.Length < 9)
                s = s.PadLeft(9, '0');

            Regex regex = new Regex(@"\b([0-9]+)([0-9]{2})([0-9]{4})([0-9]{2})\b");
            Match match = regex.Match(s);

            // int.Parse drops leading zeros in each group, so "02" prints as 2.
            if (match.Groups.Count == 5)
                sResult = String.Format("{0}.{1}.{2}.{3}", int.Parse(match.Groups[1].Value)
                    , int.Parse(match.Groups[2].Value), int.Parse(match.Groups[3].Value), int.Parse(match.Groups[4].Value));
            else
                sResult = "Unknown";

            return sResult;
        }

        /// <summary>
        /// Convert the Version object into a concatenated version number.
        /// </summary>
        /// <param name="Version"></param>
        /// <returns></returns>
        internal static int VersionToInt(Version Version)
        {
            // Minor, build and revision are zero-padded to widths 2, 4 and 2, so the layout only
            // round-trips while minor is below 100, build below 10000 and revision below 100.
            StringBuilder sb = new StringBuilder();
            System.Version v = Version;
            sb.Append(v.Major.ToString());
            sb.Append(v.Minor.ToString().PadLeft(2, '0'));
            sb.Append(v.Build.ToString().PadLeft(4, '0'));
            sb.Append(v.Revision.ToString().PadLeft(2, '0'));

            // Convert.ToInt32 throws OverflowException above 2147483647; any major version of 22
            // or more always overflows, and the caller logs it as a failed check.
            return Convert.ToInt32(sb.ToString());
        }

        /// <summary>
        /// Create GuiUpdate wrapper class which will hold all behaviour for the UI.
        /// --> Delegate to display class to get the UI thread going (minimises load on this thread)
        /// </summary>
        private void ShowUpdater()
        {
            ShowUpdater(null);
        }

        private void ShowUpdater(SharedClasses.UpdateRequestResponse _updateResponse)
        {
            // ThreadForm receives every value it shows: the folder, product and company from the
            // assembly, both dotted versions and the service response.
            ThreadForm targetForm = new ThreadForm(_updateFolder,
                AssemblyProduct, AssemblyCompany, _localVersion, _serverVersion, _updateResponse);

            // StartUiThread runs on a new, non-background thread, so this method returns at once
            // while the window keeps the process alive until it closes.
            Thread uiThread = new Thread(new ThreadStart(targetForm.StartUiThread));
            uiThread.Name = "UI Thread";
            uiThread.Start(); // thread's entry point is StartUiThread
        }
    }
}
