/*
 * Runs an online update of a networked device from a Windows Forms control. It checks the software
 * license and reads the device's identity over SCP, then asks a remote update service which images
 * apply. It downloads those images by FTP into a local update folder, uploads them to the device
 * over SCP, and finishes them with copy, install, process-restart or reboot commands. Every device
 * operation goes through the shared TransferForm field tf in the same order: queue a task, run it
 * modally with ShowDialog, check p_result, then ClearFiles. UpdateDevice creates tf, so the other
 * device methods, TestFlash included, need an earlier UpdateDevice call. Status and progress go
 * out through delegate properties the caller assigns, and messages pass through the LogMe
 * overloads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Net;
using MelviVik.GARRALIA270.Synchronisation;
using FSM.DotNetSSH;

using GARRALIA.SharedClasses;
using GARRALIA.SharedClasses.Services;
using GARRALIA.SharedClasses.Enums;
using MelviVik.Business;
using MelviVik.GARRALIA270.DataImport;
using MelviVik.License;
using GARRALIA270CalibrationVerification.Communication.GARRALIA270;

using System.Threading;
using System.Resources;
using System.Reflection;
using GARRALIA270CalibrationVerification.Communication.GARRALIA270.Messages;
using MelviVik.Business.Structs;
using MelviVik.SystemConfig;

namespace MelviVik.GARRALIA270
{
    public partial class OnlineMode : UserControl
    {
        /// <summary>
        /// LoadDefaultSettings reads this for its ForceUpdate option.
        /// </summary>
        SysConfigBusinessLogic _ConfigManager = new SysConfigBusinessLogic();

        /// <summary>
        /// LogMe looks up the message and caption labels (the z_msg... and z_cap... names) in this
        /// table, using the current UI culture.
        /// </summary>
        ResourceManager _ResManager = new ResourceManager("MelviVik.GARRALIA270.DeviceStrings", Assembly.GetExecutingAssembly());

        //Delegates and events used in thread
        private DelegateSetupProgressBar m_DelegateSetupProgressBar;
        /// <summary>
        /// Backing fields for the delegate properties. UpdateDevice calls the progress and status
        /// delegates directly, so both must hold a target before an update starts.
        /// </summary>
        private DelegateUpdateProgressBar m_DelegateUpdateProgressBar;
        private DelegateUpdateStatus m_DelegateUpdateStatus;
        private DelegateThreadFinished m_DelegateThreadFinished;
        /// <summary>
        /// The parent control supplies the device address, its validation, the DMTP device info in
        /// m_deviceInfo, and the transfer and progress handlers.
        /// </summary>
        private GARRALIA270UserControl main;

        /// <summary>
        /// When false, LogMe shows no message boxes, TransferForm is built in its quiet mode (it
        /// receives the negated value), and UpdateDevice logs the device parameters it loaded.
        /// </summary>
        private bool m_ShowMessageBoxes = true;
        private bool m_DisableUsbOnReboot = false;

        /// <summary>
        /// Sent to the update service OR-ed with m_ForceUpdateDb.
        /// </summary>
        private bool m_ForceUpdate = false;
        private bool m_ForceUpdateDb = false;
        /// <summary>
        /// Inclusive min..max range of device database versions. When it is set and ForceUpdateDb
        /// is not, UpdateDevice compares the version in static.db against it.
        /// </summary>
        private Range m_ForceUpdateDbIfVersionBetween;
        /// <summary>
        /// When false, download and upload skip every image whose type code is DB.
        /// </summary>
        private bool m_UpdateDb = false;
        /// <summary>
        /// Set to true after a DB image is uploaded and copied into place. This class never sets it
        /// back to false; callers reset it through DbUpdated.
        /// </summary>
        private bool m_DbUpdated = false;
        /// <summary>
        /// Device paths already downloaded into the backup folder during the current UpdateDevice
        /// run, so GetDeviceDb fetches each one only once. It is reset at the start of every run.
        /// </summary>
        private List<string> m_DbCache = new List<string>();

        /// <summary>
        /// Shared transfer queue. Each task is added, run with ShowDialog and then cleared, so a
        /// stale entry would run again with the next task.
        /// </summary>
        TransferForm tf;
        private GARRALIA.SharedClasses.Enums.Environment m_Environment = GARRALIA.SharedClasses.Enums.Environment.PROD;

        /// <summary>
        /// Exposed through Exception. It holds the last exception that aborted UpdateDevice, and a
        /// later successful run leaves it unchanged.
        /// </summary>
        private System.Exception m_Exception = null;

        /// <summary>
        /// Together with UpdateDb, this makes UpdateDevice ask the user before any DB image is
        /// applied.
        /// </summary>
        private bool m_ConfirmDbUpdate = true;

        /// <summary>
        /// When true, a file with the same name already in the update folder is reused instead of
        /// downloaded. Its content is not checked.
        /// </summary>
        private bool m_EnableUpdateImageFtpCaching = false;

        /// <summary>
        /// Number of extra FTP attempts. The loop runs i = 0..m_retries, so the value 3 gives up to
        /// four attempts per image.
        /// </summary>
        private int m_retries = 3;

        /// <summary>
        /// When true, getWsVersion returns 0 whenever the version request gets an OK response,
        /// whatever version the device reports.
        /// </summary>
        private bool forceWebservice = true;

        /// <summary>
        /// Passed to both LicenseLogic and ExtranetProxyClient.
        /// </summary>
        private string m_CustomLicenseFilePath = "";
        private bool m_IgnoreInvalidLicense = false;

        /// <summary>
        /// Running percentage. It is set at fixed checkpoints and raised by one per image during
        /// download and upload. For example, five downloaded images move it from 30 to 35, and it
        /// then jumps to 60.
        /// </summary>
        private int m_Progress = 0;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btn_UpdateDevice;
        private System.Windows.Forms.Button button1;
        private System.ComponentModel.BackgroundWorker worker;

        /// <summary>
        /// The status delegate starts as the no-op LocalUpdateHandler, so status calls have a
        /// target before a caller assigns one. The progress delegate starts null.
        /// </summary>
        public OnlineMode(GARRALIA270UserControl main)
        {
            // Creates the buttons and wires their Click handlers. It must run before anything
            // touches the child controls.
            InitializeComponent();

            this.main = main;
            this.p_DelegateUpdateStatus = LocalUpdateHandler;
        }

        /// <summary>
        /// Loads some default settings.
        /// </summary>
        private void LoadDefaultSettings()
        {
            // Without options nothing changes. Otherwise the ForceUpdate option overwrites both
            // ForceUpdateDb and UpdateDb, so a click always forces and includes the database
            // update together, or neither.
            if (this._ConfigManager.OptionsSetting != null)
            {
                var force = this._ConfigManager.OptionsSetting.ForceUpdate;
                this.ForceUpdateDb = force;
                this.UpdateDb = force;
            }
        }

        /// <summary>
        /// This method is executed whenever the user clicks the update button.
        /// </summary>
        private void btn_UpdateDevice_Click(object sender, EventArgs e)
        {
            // Force database update according to the options settings
            LoadDefaultSettings();

            // The returned flag is not used here; failures reach the user through LogMe inside
            // UpdateDevice.
            UpdateDevice();
        }

        /// <summary>
        /// Updates a device (garralia270app, firmware, kernel).
        /// </summary>
        public bool UpdateDevice()
        {
            return UpdateDevice(false);
        }
        
        /// <summary>
        /// Updates a device (garralia270app, firmware, kernel).
        /// </summary>
        public bool UpdateDevice(bool debugLoop)
        {
            // Set to true only after an update that needs a device restart. A completed update
            // that only restarts garralia270app returns false.
            bool _updateDone = false;

            bool _deviceInfoPresent = false;

            // The update images (supported device/linux categories) of this update that require a device restart
            IEnumerable<UpdateImage> restartImages;

            // Any exception in the steps below ends the update: the outer catch shows the message
            // through LogMe, stores the exception in m_Exception and the method returns false.
            try
            {
                // Throws if no progress delegate was assigned; the outer catch then reports that
                // exception.
                p_DelegateUpdateProgressBar(m_Progress = 0);

                // Caching reset
                m_DbCache = new List<string>();

                // check if IP address is valid
                this.main.ValidateIPAddress();

                // An empty address after validation stops the update before tf is created, so no
                // device task is queued.
                if (this.main.ipAddress == string.Empty)
                {
                    return false;
                }

                string ip = this.main.ipAddress;

                // Add event handlers to FTP
                tf = new TransferForm(ip, !m_ShowMessageBoxes, new FileTransferEvent(this.main.sshCp_OnTransferStart), new FileTransferEvent(this.main.sshCp_OnTransferProgress), new FileTransferEvent(this.main.sshCp_OnTransferEnd));
                // tf is rebuilt on every run for the validated address, with main's transfer
                // start, progress and end handlers. Its status messages are also forwarded to
                // main.UpdateStatus.
                tf.p_DelegateUpdateStatus += this.main.UpdateStatus;

                p_DelegateUpdateStatus("Checking DynamicUpdate software license.");
                p_DelegateUpdateProgressBar(m_Progress = 5);

                //Read the licence
                LicenseLogic _Lic = new LicenseLogic(this.CustomLicenseFilePath);
                _Lic.CheckForValidLicence();

                // IgnoreInvalidLicense bypasses the active-license check. A rejected license
                // returns false without setting m_Exception.
                if (!IgnoreInvalidLicense && !_Lic.CheckActiveLicence())
                {
                    p_DelegateUpdateStatus("No valid DynamicUpdate software license! Device will not be updated.");
                    return _updateDone;
                }

                // if the backup folder doesn't exist, create it
                if (!Directory.Exists(BusinessLogic.p_BackupFolder))
                {
                    Directory.CreateDirectory(BusinessLogic.p_BackupFolder);
                }

                // if the update folder doesn't exist, create it
                if (!Directory.Exists(BusinessLogic.p_UpdateFolder))
                {
                    Directory.CreateDirectory(BusinessLogic.p_UpdateFolder);
                }

                // if the logger folder doesn't exist, create it
                if (!Directory.Exists(BusinessLogic.p_LoggerFolder))
                {
                    Directory.CreateDirectory(BusinessLogic.p_LoggerFolder);
                }

                // Get device information
                p_DelegateUpdateStatus("Getting device information.");
                // The three folders above exist from here on, so the later SCP and FTP downloads
                // have a local target.
                SingletonLogger.Logger.Log.Instance.LogMsg("Loading device information from device " + ip, SingletonLogger.Logger.Log.Level.INFO);
                p_DelegateUpdateProgressBar(m_Progress = 10);
                // Any failure while checking or downloading the info file, including the transfer
                // timeout below, is logged with its detail and rethrown as one generic connection
                // message for the outer catch. Progress still moves to 15 in the finally block.
                try
                {
                    // Device information file address on device
                    String deviceInfoFile = "/var/lock/garralia270appInfo.xml";

                    // Check if the file is present
                    _deviceInfoPresent = tf.FileExistsOnLinux(deviceInfoFile);

                    // If yes then try to copy it
                    if (_deviceInfoPresent)
                    {
                        // Go ahead and download the file to system
                        tf.AddDownloadScpFile(Path.Combine(BusinessLogic.p_DynamicUpdateFolder, "device.xml"), deviceInfoFile);

                        // ShowDialog runs the queued download modally. On failure the queue is
                        // cleared before throwing, so the next task does not repeat this download.
                        tf.ShowDialog();
                        if (!tf.p_result)
                        {
                            tf.ClearFiles();
                            throw new System.Exception("Transfer timeout.");
                        }
                        tf.ClearFiles();
                    }
                }
                catch (System.Exception _Ex)
                {
                    SingletonLogger.Logger.Log.Instance.LogMsg("Error transferring identification file from device at address " + ip + " exception: " + _Ex.Message, SingletonLogger.Logger.Log.Level.ERROR);
                    throw new System.Exception("Could not connect to device. Is the device powered on?");
                }
                finally
                {
                    p_DelegateUpdateProgressBar(m_Progress = 15);
                }

                // -1 stays when the webservice is unreachable or the request fails. Errors are
                // only logged, so a missing webservice never stops the update.
                int wsVersion = -1;
                try
                {
                    if (checkWsStatus(this.main.ipAddress))
                    {
                        wsVersion = getWsVersion(this.main.ipAddress);
                    }
                }
                catch (Exception ex)
                {
                    SingletonLogger.Logger.Log.Instance.LogMsg("Error checking webservice version: " + ex.Message, SingletonLogger.Logger.Log.Level.ERROR);
                }

                // Open the device file in the dynamic update folder
                XML.XMLDeviceInfo deviceInfo = new XML.XMLDeviceInfo();

                // If the file is present then extract the device info
                if (_deviceInfoPresent)
                {
                    // Reads the device.xml downloaded above; OpenDocument must come before
                    // LoadDeviceInfo.
                    deviceInfo.OpenDocument();
                    deviceInfo.LoadDeviceInfo();
                    deviceInfo.p_webserviceVersion = wsVersion.ToString();

                    if (!ShowMessageBoxes)
                    {
                        LogMe("Loaded device parameters [eqNr=" + deviceInfo.p_eqNr + ",pcbNr=" + deviceInfo.p_PCBNr + ",pcbIssue=" + deviceInfo.p_PCBIssue + ",firmware=" + deviceInfo.p_firmwareVersion + ",fpga=" + deviceInfo.p_fpgaVersion + ",infoVersion=" + deviceInfo.p_infoVersion + ",kernel=" + deviceInfo.p_kernelVersion + "]", SingletonLogger.Logger.Log.Level.INFO);
                    }
                }
                else // Otherwise use the manual settings
                {
                    // These fixed values are sent to the update service as the device identity and
                    // versions. The three identity fields may still be replaced by DMTP data
                    // below.
                    deviceInfo.p_eqNr = "1";
                    deviceInfo.p_PCBId = "1";
                    deviceInfo.p_PCBNr = "1";
                    deviceInfo.p_PCBIssue = "5";
                    deviceInfo.p_firmwareVersion = "905";
                    deviceInfo.p_fpgaVersion = "372";
                    deviceInfo.p_infoVersion = "100";
                    deviceInfo.p_kernelVersion = "906";
                    deviceInfo.p_webserviceVersion = wsVersion.ToString();
                }

                // Use the device information read via DMTP (if available)
                if (main.m_deviceInfo != null)
                {
                    // DMTP data, when main has it, overrides both the file values and the fixed
                    // values for device number, PCB id and PCB number.
                    deviceInfo.p_eqNr = main.m_deviceInfo.p_DeviceNr.ToString();
                    deviceInfo.p_PCBId = main.m_deviceInfo.p_PcbId.ToString();
                    deviceInfo.p_PCBNr = main.m_deviceInfo.p_PcbNr.ToString();
                }

                // Get update files from webservice (both Database, in case of GARRALIA270 - and Firmware
                p_DelegateUpdateStatus("Trying to access update server.");

                // First set to 20% 
                p_DelegateUpdateProgressBar(m_Progress = 20);

                GARRALIA270DeviceInfo garralia270Info = new GARRALIA270DeviceInfo();
                // Convert.ToInt32 and ToInt64 throw on non-numeric text, which aborts the update
                // through the outer catch. A wsVersion of -1 converts to -1.
                garralia270Info.p_DeviceNr = Convert.ToInt32(deviceInfo.p_eqNr);
                garralia270Info.p_PcbId = Convert.ToInt64(deviceInfo.p_PCBId);
                garralia270Info.p_PcbIssue = Convert.ToInt32(deviceInfo.p_PCBIssue);
                garralia270Info.kernelVersionNo = Convert.ToInt32(deviceInfo.p_kernelVersion);
                garralia270Info.fpgaVersionNo = Convert.ToInt32(deviceInfo.p_fpgaVersion);
                garralia270Info.firmwareVersionNo = Convert.ToInt32(deviceInfo.p_firmwareVersion);
                garralia270Info.webserviceVersionNo = Convert.ToInt32(deviceInfo.p_webserviceVersion);

                // The range check only runs when ForceUpdateDb is not already true. It downloads
                // /home/static.db into the backup folder and reads its version. With min 1 and max
                // 3, version 3 forces the update and version 4 does not. A missing or failed
                // download also forces it. The download is cached, so a later DB image with the
                // same path reuses it.
                if (!ForceUpdateDb && ForceUpdateDbIfVersionBetween != null)
                {
                    String dbPath = this.GetDeviceDb("/home/static.db");
                    if (dbPath != "")
                    {
                        using (var dao = new GARRALIA2xxDAL.GARRALIA2xxDAL(dbPath))
                        {
                            var deviceDbVersion = dao.GetGarraliaDatabaseVersion();
                            this.ForceUpdateDb = deviceDbVersion >= this.m_ForceUpdateDbIfVersionBetween.min && deviceDbVersion <= this.m_ForceUpdateDbIfVersionBetween.max;
                            if (this.ForceUpdateDb)
                            {
                                p_DelegateUpdateStatus("Old database detected (version " + deviceDbVersion + "). Forcing device update.");
                            }
                        }
                    }
                    else
                    {
                        this.ForceUpdateDb = true;
                    }
                }
                // The service gets the device description and the environment. The force flag it
                // receives is ForceUpdate OR-ed with ForceUpdateDb, which the range check above
                // may have just changed.
                var proxy = new Business.ExtranetProxyClient("", "", CustomLicenseFilePath);
                UpdateRequestResponse updateResponse = proxy.CreateDeviceUpdateRequest(garralia270Info, m_Environment, m_ForceUpdate || m_ForceUpdateDb);
                // The service's message is shown whether or not any images come back.
                p_DelegateUpdateStatus(updateResponse.friendlyMessage);

                // Set to 25%
                p_DelegateUpdateProgressBar(m_Progress = 25);

                // An empty image list ends the run here with false and no further message.
                if (updateResponse.updateImages.Count > 0)
                {
                    bool doUpdate = true;

                    // The confirmation needs UpdateDb, ConfirmDbUpdate and at least one DB image.
                    // It always uses a message box, even when ShowMessageBoxes is false.
                    if (UpdateDb && ConfirmDbUpdate)
                    {
                        if (updateResponse.updateImages.Exists(m => m.imageTypeCode == "DB"))
                        {
                            String msgText = "The device database(s) will be updated.\n\nPlease note that your GARRALIA software too needs to be up-to-date in order to import data from this device!\n\n";

                            // Starts true and turns false at the first DB image whose device copy
                            // contains measurements. After that, the remaining databases are not
                            // downloaded. Databases missing on the device or failing to download
                            // leave the flag unchanged.
                            bool anyDbIsWithoutData = true;
                            foreach (UpdateImage updateImage in updateResponse.updateImages.Where(m => m.imageTypeCode == "DB"))
                            {
                                if (anyDbIsWithoutData)
                                {
                                    String dbPath = this.GetDeviceDb(updateImage.fullTargetFilePath);

                                    if (dbPath != "")
                                    {
                                        using (var dao = new GARRALIA2xxDAL.GARRALIA2xxDAL(dbPath))
                                        {
                                            anyDbIsWithoutData = !dao.ContainsMeasurements();
                                        }
                                    }
                                }
                            }

                            // The data-loss warning is added only when some checked database held
                            // measurements.
                            if (!anyDbIsWithoutData)
                            {
                                msgText += "!!!!  WARNING  !!!!\nThe device database(s) contain(s) one or more measurements. If you continue, this data will be lost!\n\n";
                            }

                            msgText += "\nDo you want to continue the update process?";

                            DialogResult result = MessageBox.Show(msgText, "Update device database?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            doUpdate = result == DialogResult.Yes;
                        }
                    }

                    // Answering No logs a warning and returns false before anything is downloaded
                    // or uploaded.
                    if (!doUpdate)
                    {
                        LogMe("Device update skipped.", SingletonLogger.Logger.Log.Level.WARN);
                        return _updateDone;
                    }

                    p_DelegateUpdateProgressBar(m_Progress = 30);

                    // Download update images to PC...
                    bool _downloadSuccess = DownloadUpdateImages(updateResponse);

                    // Download and upload failures are reported inside those methods. Here the run
                    // just ends with false, and progress stays where it stopped.
                    if (_downloadSuccess)
                    {
                        // Set to 60%
                        p_DelegateUpdateProgressBar(m_Progress = 60);

                        // Upload update images to device...
                        bool _uploadSuccess = UploadUpdateImages(updateResponse);

                        if (_uploadSuccess)
                        {
                            // Set to 90%
                            p_DelegateUpdateProgressBar(m_Progress = 90);

                            p_DelegateUpdateStatus("Finishing..");
                            // FPGA, KERNEL and WEBSERVICE images need a device reboot. This LINQ
                            // query is lazy and is evaluated by each Count() call over the same
                            // list, so both checks agree.
                            restartImages = updateResponse.updateImages.Where(updateImage => updateImage.imageTypeCode == "FPGA" ||
                                updateImage.imageTypeCode == "KERNEL" || updateImage.imageTypeCode == "WEBSERVICE");

                            // If none of the restart-requiring update categories appeared, let's restart the garralia270app
                            if (restartImages.Count() == 0)
                            {    
                                // Without a reboot only garralia270app is restarted, with logging
                                // output suppressed. The result of StartProcess is not checked.
                                StartProcess("garralia270app", true);             
                            }

                            p_DelegateUpdateProgressBar(m_Progress = 100);
                            p_DelegateUpdateStatus("Update completed.");

                            SingletonLogger.Logger.Log.Instance.LogMsg("Update completed.", SingletonLogger.Logger.Log.Level.INFO);

                            // Restart the terminal if at least one of the required update categories (Webservice, Kernel and/or FPGA) appear in XML output from EBP-Server
                            if (restartImages.Count() > 0)
                            {
                                // Reboot path: stop garralia270app, send reboot, optionally
                                // disable the USB network device on this PC, then show the restart
                                // message. Failures of StopProcess or RestartDevice do not change
                                // the outcome.
                                SingletonLogger.Logger.Log.Instance.LogMsg("Device will be restarted.", SingletonLogger.Logger.Log.Level.INFO);
                                StopProcess("garralia270app");
                                RestartDevice();

                                // A devcon failure is only reported as status and does not fail
                                // the update.
                                if (DisableUsbOnReboot)
                                {
                                    try
                                    {
                                        LogMe("Disabling USB network connection", SingletonLogger.Logger.Log.Level.INFO);
                                        ToggleUSB(false);
                                    }
                                    catch (Exception _ex)
                                    {
                                        p_DelegateUpdateStatus("USB connection could not be disabled (error=" + _ex.Message + ")");
                                    }
                                }
                                // An empty extra text means the shown message comes entirely from
                                // the resource label.
                                LogMe("", "z_msgUpdateCompletedRestart", "z_capUpdateCompletedRestart", SingletonLogger.Logger.Log.Level.INFO, MessageBoxIcon.Warning);
                                _updateDone = true;
                            }
                            else
                            {
                                LogMe("", "z_msgUpdateCompleted", "z_capUpdateCompleted", SingletonLogger.Logger.Log.Level.INFO, MessageBoxIcon.Information);
                            }
                            // The address is stored only after all uploads succeeded, on both the
                            // reboot and the non-reboot path.
                            SingletonLogger.Logger.Log.Instance.LogMsg("Update process done, storing custom IP address to XML " + ip, SingletonLogger.Logger.Log.Level.ERROR);
                            XML.XMLDeviceConnection deviceConnection = new XML.XMLDeviceConnection();
                            deviceConnection.StoreGARRALIA270IP(ip);
                        }
                    }
                }
            }
            catch (System.Exception _Ex)
            {
                // Also catches the rethrown connection error and the conversion errors above.
                LogMe(_Ex.Message, "z_msgDeviceUpdateError", "z_capDeviceUpdateError", MessageBoxIcon.Hand);
                m_Exception = _Ex;
            }

            return _updateDone;
        }

        /// <summary>
        /// Retrieves and stores local copy of an entity from the device.
        /// </summary>
        /// <param name="_fullTargetFilePath">The absolute path to the device entity (file ) whose content is needed on local PC</param>
        /// <returns>The absolute path of the temporary file or "" if any abnormal condition occurred</returns>
        private String GetDeviceDb(String _fullTargetFilePath)
        {
            // A cache hit returns the backup path directly. Otherwise the file is downloaded only
            // if it exists on the device, and cached only when the download succeeded. The first
            // call for /home/static.db downloads it to BackupFolder\static.db; a second call
            // returns that path without a transfer. "" means absent or failed.
            String dbPath = "";
            if (this.m_DbCache.Contains(_fullTargetFilePath))
            {
                dbPath = GetBackupFullPath(_fullTargetFilePath);
            }
            else if (tf.FileExistsOnLinux(_fullTargetFilePath)) // Needed because there's no guarantee the device has at least one DB (dynamic empty / nonempty and static)
            {
                dbPath = this.DownloadDeviceDb(_fullTargetFilePath);
                if (dbPath != "")
                {
                    m_DbCache.Add(_fullTargetFilePath);
                }
            }
            return dbPath;
        }

        /// <summary>
        /// Downloads a device database to a local file
        /// </summary>
        /// <param name="_fullTargetFilePath">The absolute path to the device entity (file ) whose content is needed on local PC</param>
        /// <returns>The absolute path of the temporary file or "" if an error occurred</returns>
        private String DownloadDeviceDb(String _fullTargetFilePath)
        {
            // Where the file was downloaded from the device
            String dbPath = GetBackupFullPath(_fullTargetFilePath);

            // If the temp folder doesn't exist - create it
            if (!Directory.Exists(BusinessLogic.p_BackupFolder))
            {
                // An old copy from a previous run is deleted first, so a failed transfer cannot
                // leave it in place as if it were new.
                Directory.CreateDirectory(BusinessLogic.p_BackupFolder);
            }
            else
            {
                // It may exist from a previous update process
                if (File.Exists(dbPath))
                {
                    File.Delete(dbPath);
                }
            }

            // Go ahead and download the file to system
            tf.AddDownloadScpFile(dbPath, _fullTargetFilePath);

            tf.ShowDialog();
            // Clear file transfer list
            tf.ClearFiles();
            if (!tf.p_result)
            {
                // The failure is shown through LogMe, and "" is returned, which callers treat the
                // same as a database that is not on the device.
                LogMe("Could not download device database (" + Path.GetFileName(_fullTargetFilePath) + ")", "z_msgCloseProcessError", "z_capCloseProcessError", MessageBoxIcon.Hand);
                return "";
            }

            return dbPath;
        }

        /// <summary>
        /// Only the file name is kept, so two device paths with the same name, such as /a/x.db and
        /// /b/x.db, map to one backup file.
        /// </summary>
        private static string GetBackupFullPath(string _fullTargetFilePath)
        {
            return Path.Combine(BusinessLogic.p_BackupFolder, Path.GetFileName(_fullTargetFilePath));
        }

        /// <summary>
        /// Queues reboot as a system command. On failure it shows the start-process error and
        /// returns false; UpdateDevice ignores the result.
        /// </summary>
        private bool RestartDevice()
        {
            this.p_DelegateUpdateStatus("Device will be restarted.");

            tf.AddSystemCommandScp("reboot", false);

            tf.ShowDialog();
            if (!tf.p_result)
            {
                tf.ClearFiles();
                LogMe("", "z_msgStartProcessError", "z_capStartProcessError", MessageBoxIcon.Hand);
                return false;
            }
            tf.ClearFiles();
            return true;
        }

        /// <summary>
        /// Stops the given process.
        /// </summary>
        /// <param name="_processName" >The process name</param>
        private bool StopProcess(String _processName)
        {
            // Asks tf to stop the named process. A false return is what makes UploadUpdateImages
            // stop uploading.
            this.p_DelegateUpdateStatus("Stopping process.");

            tf.AddProcessScp(_processName);

            tf.ShowDialog();
            if (!tf.p_result)
            {
                tf.ClearFiles();
                LogMe("", "z_msgCloseProcessError", "z_capCloseProcessError", MessageBoxIcon.Hand);
                return false;
            }

            SingletonLogger.Logger.Log.Instance.LogMsg("Stopped process.", SingletonLogger.Logger.Log.Level.INFO);
            tf.ClearFiles();
            return true;
        }


        /// <summary>
        /// Starts the given process.
        /// </summary>
        /// <param name="_processName" >The process name</param>
        private bool StartProcess(String _processName, bool suppressLoggingOutput)
        {
            // Update status
            this.p_DelegateUpdateStatus("Starting process.");

            // The process name is queued as a command together with the flags passed in. On
            // failure the start-process error is shown and false returned.
            tf.AddCommandScp(_processName, true, suppressLoggingOutput);

            tf.ShowDialog();
            if (!tf.p_result)
            {
                tf.ClearFiles();
                LogMe("", "z_msgStartProcessError", "z_capStartProcessError", MessageBoxIcon.Hand);
                return false;
            }

            SingletonLogger.Logger.Log.Instance.LogMsg("Started process.", SingletonLogger.Logger.Log.Level.INFO);
            tf.ClearFiles();
            return true;
        }

        /// <summary>
        /// Downloads the update images from the webservice with FTP protocol.
        /// </summary>
        /// <param name="updateResponse">The update response</param>
        /// <returns>false if any abnormal condition occurs</returns>
        private bool DownloadUpdateImages(UpdateRequestResponse updateResponse)
        {
            // Stops at the first image that fails all its attempts and returns false. DB images
            // are skipped entirely when UpdateDb is false.
            bool _abnormalCond = false;

            p_DelegateUpdateStatus("Retrieved update firmware information, downloading files..");

            foreach (UpdateImage updateImage in updateResponse.updateImages)
            {
                if (_abnormalCond)
                {
                    break;
                }

                if (updateImage.imageTypeCode == "DB" && !UpdateDb)
                {
                    continue;
                }

                // Local filename (where the image was copied to)
                String localFilename = Path.Combine(BusinessLogic.p_UpdateFolder, updateImage.fileName);

                // A cached file only needs a matching name in the update folder.
                if (EnableUpdateImageFtpCaching && File.Exists(localFilename))
                {
                    p_DelegateUpdateStatus(String.Format("File {0} path {1} fetched from local cache.", updateImage.fileName, updateImage.filePath));
                }
                else
                {
                    // Each connection reports to main's progress bar. A new connection is built
                    // for every retry, so a failed attempt's state is not reused.
                    FtpConnection _ftpConn = new FtpConnection(new DelegateUpdateProgressBar(this.main.UpdateProgressBar), new DelegateSetupProgressBar(this.main.SetupProgressBar));

                    _ftpConn.SetupFTPParameters(updateImage.ftpHost, updateImage.ftpUserName, updateImage.ftpPassword);

                    // i = 0 is the first attempt and 1..m_retries are retries. An image is marked
                    // failed only when attempt m_retries fails.
                    for (int i = 0; i <= m_retries; i++)
                    {
                        SingletonLogger.Logger.Log.Instance.LogMsg("Downloading " + updateImage.imageDescription, SingletonLogger.Logger.Log.Level.INFO);

                        if (i == 0)
                        {
                            p_DelegateUpdateStatus("Downloading " + updateImage.imageDescription);
                        }
                        else
                        {
                            p_DelegateUpdateStatus(String.Format("Downloading " + updateImage.imageDescription + " (retry {0}).", i));

                            _ftpConn = new FtpConnection(new DelegateUpdateProgressBar(this.main.UpdateProgressBar), new DelegateSetupProgressBar(this.main.SetupProgressBar));
                            _ftpConn.SetupFTPParameters(updateImage.ftpHost, updateImage.ftpUserName, updateImage.ftpPassword);
                        }

                        _ftpConn.DownloadFile(updateImage.filePath, localFilename, updateImage.fileName);
                        if (_ftpConn.p_Success)
                        {
                            SingletonLogger.Logger.Log.Instance.LogMsg(String.Format("File {0} path {1} downloaded.", updateImage.fileName, updateImage.filePath), SingletonLogger.Logger.Log.Level.INFO);
                            break;
                        }
                        else if (i == m_retries)
                        {
                            // With an empty message label, LogMe shows a plain box with only this
                            // text; the caption label is not used in that case.
                            LogMe("Could not download the " + updateImage.imageDescription + " from the FTP server, aborting update process.", "", "z_msgDeviceUpdateError", MessageBoxIcon.Hand);

                            // If the image fails, set the abnormalCond variable to true
                            // => no update will be done
                            _abnormalCond = true;
                        }
                    }
                }

                // Counts every image that was downloaded or taken from the cache, but not the
                // skipped DB images.
                p_DelegateUpdateProgressBar(m_Progress = m_Progress + 1);
            }

            return !_abnormalCond;
        }

        /// <summary>
        /// Uploads the update images to the device.
        /// </summary>
        private bool UploadUpdateImages(UpdateRequestResponse updateResponse)
        {
            // Stays true while every stop, upload, copy and install has succeeded. Once it is
            // false the loop keeps iterating but does nothing more, and the && stops further
            // StopProcess calls.
            bool _onlyWarning = true;

            p_DelegateUpdateStatus("Files downloaded, uploading to device..");

            foreach (UpdateImage updateImage in updateResponse.updateImages)
            {
                // first stop the garralia270app
                if (updateImage.imageTypeCode == "PROG" || updateImage.imageTypeCode == "FIRMWARE")
                {
                    // PROG and FIRMWARE images stop the process named after their target file
                    // before the upload.
                    _onlyWarning = _onlyWarning && StopProcess(updateImage.targetFileName);
                }

                if (_onlyWarning)
                {
                    // DB images are uploaded only when UpdateDb is set, matching the download
                    // filter.
                    if (updateImage.imageTypeCode != "DB" || UpdateDb)
                    {
                        SingletonLogger.Logger.Log.Instance.LogMsg(String.Format("Uploading {0}", updateImage.imageDescription), SingletonLogger.Logger.Log.Level.INFO);
                        p_DelegateUpdateStatus(String.Format("Uploading {0}", updateImage.imageDescription));
                        String imageFile = Path.Combine(BusinessLogic.p_UpdateFolder, updateImage.fileName);
                        // Plain concatenation, so targetFilePath must end with a separator:
                        // "/home/" + "app.tmp" gives "/home/app.tmp".
                        String tempTargetFilename = updateImage.targetFilePath + updateImage.tempFileName;
                        tf.AddUploadScpFile(imageFile, tempTargetFilename);
                        tf.ShowDialog();
                        if (!tf.p_result)
                        {
                            tf.ClearFiles();
                            LogMe(String.Format("Error uploading {0}", updateImage.imageDescription), "z_msgUPFirmwareError", "z_capUPFirmwareError", MessageBoxIcon.Hand);

                            // If the image fails, set the abnormalCond variable to true
                            // => no update will be done
                            _onlyWarning = false;
                        }
                        SingletonLogger.Logger.Log.Instance.LogMsg(String.Format("Uploaded {0}.", updateImage.imageDescription), SingletonLogger.Logger.Log.Level.INFO);
                        tf.ClearFiles();

                        // Marks a database as updated only after a successful upload, even before
                        // any copy step below.
                        if (_onlyWarning && updateImage.imageTypeCode == "DB")
                        {
                            m_DbUpdated = true;
                        }

                        // This image file may need to be replaced after upload
                        if (_onlyWarning && updateImage.tempFileName != updateImage.targetFileName)
                        {
                            SingletonLogger.Logger.Log.Instance.LogMsg("Replacing " + updateImage.imageTypeCode.ToLower() + ".", SingletonLogger.Logger.Log.Level.INFO);
                            tf.ClearFiles();
                            p_DelegateUpdateStatus("Replacing " + updateImage.imageTypeCode.ToLower() + ".");
                            String sourceName = updateImage.targetFilePath + updateImage.tempFileName;
                            String destinationName = updateImage.targetFilePath + updateImage.targetFileName;
                            tf.AddCopyScpTask(sourceName, destinationName);
                            tf.ShowDialog();
                            if (!tf.p_result)
                            {
                                tf.ClearFiles();
                                LogMe("Error copying " + updateImage.imageTypeCode.ToLower() + ", aborting update process.", "", "z_msgDeviceUpdateError", MessageBoxIcon.Hand);

                                // If the image fails, set the abnormalCond variable to true
                                // => no update will be done
                                _onlyWarning = false;
                            }
                            SingletonLogger.Logger.Log.Instance.LogMsg(updateImage.imageTypeCode.ToLower() + " replaced.", SingletonLogger.Logger.Log.Level.INFO);
                            tf.ClearFiles();
                        }

                        if (_onlyWarning && updateImage.imageTypeCode == "WEBSERVICE")
                        {
                            SingletonLogger.Logger.Log.Instance.LogMsg("Installing " + updateImage.imageTypeCode.ToLower() + ".", SingletonLogger.Logger.Log.Level.INFO);
                            tf.ClearFiles();
                            p_DelegateUpdateStatus("Installing " + updateImage.imageTypeCode.ToLower() + ".");
                            // WEBSERVICE images are installed by running a fixed update script on
                            // the device, not the uploaded file itself.
                            tf.AddSystemCommandScp(@"./../home/webservice.update", false);
                            tf.ShowDialog();
                            if (!tf.p_result)
                            {
                                tf.ClearFiles();
                                LogMe("Error Installing " + updateImage.imageTypeCode.ToLower() + ", aborting update process.", "", "z_msgDeviceUpdateError", MessageBoxIcon.Hand);

                                // If the image fails, set the abnormalCond variable to true
                                // => no update will be done
                                _onlyWarning = false;
                            }
                            SingletonLogger.Logger.Log.Instance.LogMsg(updateImage.imageTypeCode.ToLower() + " Installed.", SingletonLogger.Logger.Log.Level.INFO);
                            tf.ClearFiles();
                        }

                        // This image file may need to be installed after upload
                        if (_onlyWarning && updateImage.imageTypeCode == "TAR")
                        {
                            SingletonLogger.Logger.Log.Instance.LogMsg("Installing " + updateImage.imageTypeCode.ToLower() + ".", SingletonLogger.Logger.Log.Level.INFO);
                            tf.ClearFiles();

                            p_DelegateUpdateStatus("Installing " + updateImage.imageTypeCode.ToLower() + ".");
                            // TAR images are installed by running the uploaded file's full target
                            // path as a command.
                            tf.AddSystemCommandScp(updateImage.fullTargetFilePath, false);
                            tf.ShowDialog();
                            if (!tf.p_result)
                            {
                                tf.ClearFiles();
                                LogMe("Error Installing " + updateImage.imageTypeCode.ToLower() + ", aborting update process.", "", "z_msgDeviceUpdateError", MessageBoxIcon.Hand);

                                // If the image fails, set the abnormalCond variable to true
                                // => no update will be done
                                _onlyWarning = false;
                            }
                            SingletonLogger.Logger.Log.Instance.LogMsg(updateImage.imageTypeCode.ToLower() + " Installed.", SingletonLogger.Logger.Log.Level.INFO);
                            tf.ClearFiles();
                        }

                        // Advances only for images that were actually uploaded.
                        p_DelegateUpdateProgressBar(m_Progress = m_Progress + 1);
                    }
                }
            }

            // False if any stop, upload, copy or install step failed.
            return _onlyWarning;
        }
        
        /// <summary>
        /// Test the flash writing/erasing
        /// </summary>
        public bool TestFlash()
        {
            // Runs the flash test with 30 copies.
            return TestFlash(30);
        }

        /// <summary>
        /// Test the flash
        /// </summary>
        public bool TestFlash(int noOfTests)
        {
            // Uploads the local firmware image N times to numbered files in /home, downloads each
            // copy back into the dynamic update folder, compares them byte by byte, and always
            // removes the test files at the end. It uses tf, so an earlier UpdateDevice call must
            // have created it.
            bool _isOk = true;

            // Image file
            String localFile = BusinessLogic.p_UpdateFolder + @"//firmware.garralia270";

            // check if IP address is valid
            this.main.ValidateIPAddress();
            if (this.main.ipAddress == string.Empty)
            {
                return false;
            }

            // Keep local IP
            string ip = this.main.ipAddress;

            // Copy the file to the device for as many times as indicated
            for (int i = 1; i <= noOfTests; i++)
            {
                // PadLeft gives three-digit suffixes: i = 7 gives garralia270app.007 and i = 30
                // gives .030.
                String targetFile = "/home/garralia270app." + i.ToString().PadLeft(3, '0');

                LogMe("Uploading firmware (" + i.ToString() + ")");

                // Upload to device...
                tf.AddUploadScpFile(localFile, targetFile);

                tf.ShowDialog();

                LogMe("Firmware uploaded.", SingletonLogger.Logger.Log.Level.INFO);
                if (!tf.p_result)
                {
                    tf.ClearFiles();
                    LogMe("Error uploading firmware!!", SingletonLogger.Logger.Log.Level.ERROR);
                    _isOk = false;
                }
                tf.ClearFiles();
            }

            // Copy back the files one by one and do a comparison...
            if (_isOk)
            {
                // The read-back phase runs only if every upload succeeded.
                for (int i = 1; i <= noOfTests; i++)
                {
                    String lclFile = Path.Combine(BusinessLogic.p_DynamicUpdateFolder, "garralia270app." + i.ToString().PadLeft(3, '0'));
                    String trgtFile = "/home/garralia270app." + i.ToString().PadLeft(3, '0');

                    LogMe("Downloading firmware from device (" + i.ToString() + ")");
                    tf.AddDownloadScpFile(lclFile, trgtFile);
                    tf.ShowDialog();
                    LogMe("Firmware downloaded.", SingletonLogger.Logger.Log.Level.INFO);
                    if (!tf.p_result)
                    {
                        tf.ClearFiles();
                        LogMe("Error downloading firmware!!", SingletonLogger.Logger.Log.Level.ERROR);
                        _isOk = false;
                    }
                    else
                    {
                        tf.ClearFiles();
                        // Compare the two files...
                        if (FileCompare(lclFile, localFile))
                        {
                            LogMe("Compare: file copy " + i.ToString() + " OK", SingletonLogger.Logger.Log.Level.INFO);
                        }
                        else
                        {
                            LogMe("Compare: file copy " + i.ToString() + " NOT OK!!!!", SingletonLogger.Logger.Log.Level.INFO);
                            _isOk = false;
                        }
                    }
                }
            }
            // CLEAN UP the garralia270app folder !!
            LogMe("Clean up: remove test files from garralia270.");
            // Cleanup runs whatever happened before, and its wildcard removes every numbered copy.
            // A cleanup failure returns false even when all comparisons passed.
            tf.AddCommand("rm /home/garralia270app.*");
            tf.ShowDialog();
            if (!tf.p_result)
            {
                tf.ClearFiles();
                LogMe("Error cleaning up", SingletonLogger.Logger.Log.Level.ERROR);
                return false;
            }
            tf.ClearFiles();
            LogMe("Clean up OK.");

            return _isOk;
        }

        /// <summary>
        /// Compares two files to see if they are identical or not.
        /// </summary>
        /// <param name="file1">The local file</param>
        /// <param name="file2">The other local file</param>
        /// <returns>True if the files are equal</returns>
        private bool FileCompare(string file1, string file2)
        {
            // If the files are referring to the same path
            if (file1 == file2)
            {
                // The same path counts as equal without opening either file.
                return true;
            }

            int file1_byte, file2_byte;
            // Open the two files for reading
            FileStream fs1 = new FileStream(file1, FileMode.Open);
            // FileMode.Open throws if either file is missing.
            FileStream fs2 = new FileStream(file2, FileMode.Open);

            // If the files differ in length
            if (fs1.Length != fs2.Length)
            {
                // Different lengths mean the files are not equal, so no bytes are read.
                fs1.Close();
                fs2.Close();
                return false;
            }

            // Go ahead and check if the byte are the same on both files
            do { file1_byte = fs1.ReadByte(); file2_byte = fs2.ReadByte(); }
            while ((file1_byte == file2_byte) && (file1_byte != -1));

            fs1.Close();
            fs2.Close();
            // The loop stops at the first differing byte, or when both streams return -1 together,
            // since the lengths are equal. For "AB" and "AC" it stops at 66 and 67, the difference
            // is -1 and the result is false.
            return ((file1_byte - file2_byte) == 0);
        }

        /// <summary>
        /// Toggles the USB 
        /// </summary>
        /// <param name="_enable" >Enable or not</param>
        private void ToggleUSB(bool _enable)
        {
            // Runs devcon.exe to enable or disable every USB device whose hardware id starts with
            // deviceId, and waits for it to finish.
            Process myProcess = new Process();
            String deviceId = "Vid_0525";
            myProcess.StartInfo.UseShellExecute = false;
            myProcess.StartInfo.RedirectStandardOutput = true;
            myProcess.StartInfo.FileName = "devcon.exe";

            if (_enable)
            {
                myProcess.StartInfo.Arguments = "enable @USB\\" + deviceId + "*";
            }
            else
            {
                myProcess.StartInfo.Arguments = "disable @USB\\" + deviceId + "*";
            }
            myProcess.Start();

            // Reading the redirected output to the end before WaitForExit keeps the child from
            // blocking on a full output pipe.
            String cmdOutput = myProcess.StandardOutput.ReadToEnd();
            myProcess.WaitForExit();
        }

        private void LogMe(String _extraErrorMsg)
        {
            // Plain ERROR entry with no resource labels, shown as a box without caption when boxes
            // are on.
            LogMe(_extraErrorMsg, "", "", SingletonLogger.Logger.Log.Level.ERROR, MessageBoxIcon.Hand);
        }

        private void LogMe(String _extraErrorMsg, SingletonLogger.Logger.Log.Level _logLevel)
        {
            // Maps the level to a box icon: ERROR to Hand, WARN to Warning, anything else to
            // Information.
            MessageBoxIcon _icon;
            switch (_logLevel)
            {
                case SingletonLogger.Logger.Log.Level.ERROR : _icon = MessageBoxIcon.Hand; break;
                case SingletonLogger.Logger.Log.Level.WARN: _icon = MessageBoxIcon.Warning; break;
                default: _icon = MessageBoxIcon.Information; break;
            }
            LogMe(_extraErrorMsg, "", "", _logLevel, _icon);
        }

        private void LogMe(String _extraErrorMsg, String _errorLabel, MessageBoxIcon _msgIcon)
        {
            LogMe(_extraErrorMsg, _errorLabel, "", SingletonLogger.Logger.Log.Level.ERROR, _msgIcon);
        }

        private void LogMe(String _extraErrorMsg, String _errorLabel, String _captionLabel, MessageBoxIcon _msgIcon)
        {
            LogMe(_extraErrorMsg, _errorLabel, _captionLabel, SingletonLogger.Logger.Log.Level.ERROR, _msgIcon);
        }
        
        /// <summary>
        /// The text is the trimmed resource message, a space and the extra text. Label text
        /// "Error." with extra "Timeout" gives "Error. Timeout"; with no label it gives " Timeout".
        /// Literal \n sequences in resources become line breaks. The status delegate and the logger
        /// always receive the text, while the box depends on ShowMessageBoxes.
        /// </summary>
        private void LogMe(String _extraErrorMsg, String _errorLabel, String _captionLabel, SingletonLogger.Logger.Log.Level _logLevel, MessageBoxIcon _msgIcon)
        {
            String _errorMsg = "";
            if (_errorLabel != "")
            {
                _errorMsg = _ResManager.GetString(_errorLabel, MelviVik.Base_Classes.BLShared.CurrentUICulture).Replace(@"\n", "\n");
            }

            String msg = _errorMsg.Trim() + " " + _extraErrorMsg;

            if (ShowMessageBoxes)
            {
                // Without a message label the box has no caption or icon. With one, the caption is
                // looked up from the caption label.
                if (_errorLabel == "")
                {
                    MessageBox.Show(msg);
                }
                else
                {
                    string _caption = _ResManager.GetString(_captionLabel, MelviVik.Base_Classes.BLShared.CurrentUICulture).Replace(@"\n", "\n");
                    MessageBox.Show(msg, _caption, MessageBoxButtons.OK, _msgIcon);
                }
            }

            p_DelegateUpdateStatus(msg);
            SingletonLogger.Logger.Log.Instance.LogMsg(msg, _logLevel);
        }

        /// <summary>
        /// The method called from within the thread when it finishes.
        /// </summary>
        /// <param name="msg">The message from the running thread</param>
        /// <param name="code">The value code (0 = error)</param>
        public void ThreadFinished(String msg, int code)
        {
        }

        /// <summary>
        /// Default target of the status delegate set in the constructor; it discards every status
        /// message.
        /// </summary>
        public void LocalUpdateHandler(Object msg)
        {
        }

        /// <summary>
        /// Logs the given status message.
        /// </summary>
        /// <param name="msg">The status message</param>
        public void UpdateStatus(object msg)
        {
            // Only string messages are logged, at INFO; other objects are ignored.
            if (msg is String)
            {
                String _msg = (String)msg;
                SingletonLogger.Logger.Log.Instance.LogMsg(_msg, SingletonLogger.Logger.Log.Level.INFO);
            }
        }

        /// <summary>
        /// The method responsible for moving around the progress bar in the MainForm.
        /// </summary>
        /// <param name="value">The value to set</param>
        public void UpdateProgressBar(int value)
        {
        }

        /// <summary>
        /// The method responsible for setting the progress bar values.
        /// </summary>
        public void SetupProgressBar(int min, int max, int value)
        {
        }

        /// <summary>
        /// Delegate for the ThreadStart on the Setup of the progress bar
        /// </summary>
        public DelegateSetupProgressBar p_DelegateSetupProgressBar
        {
            get { return m_DelegateSetupProgressBar; }
            set { this.m_DelegateSetupProgressBar = value; }
        }

        /// <summary>
        /// Delegate for the ThreadStart (update progress bar)
        /// </summary>
        public DelegateUpdateProgressBar p_DelegateUpdateProgressBar
        {
            get { return m_DelegateUpdateProgressBar; }
            set { this.m_DelegateUpdateProgressBar = value; }
        }

        /// <summary>
        /// Delegate for the ThreadStatus of the status bar
        /// </summary>
        public DelegateUpdateStatus p_DelegateUpdateStatus
        {
            get { return m_DelegateUpdateStatus; }
            set { this.m_DelegateUpdateStatus = value; }
        }

        /// <summary>
        /// Delegate for the ThreadFinished, this method is called 
        /// when the thread is done (success or not).
        /// </summary>
        public DelegateThreadFinished p_DelegateThreadFinished
        {
            get { return this.m_DelegateThreadFinished; }
            set { this.m_DelegateThreadFinished = value; }
        }

        /// <summary>
        /// Show message boxes or not.
        /// </summary>
        public bool ShowMessageBoxes
        {
            // Read when tf is built, so a change takes effect on tf only at the next UpdateDevice.
            // LogMe reads it on every call.
            get { return this.m_ShowMessageBoxes; }
            set { this.m_ShowMessageBoxes = value; }
        }

        /// <summary>
        /// When true, the reboot path also disables the USB network device on this PC through
        /// devcon.
        /// </summary>
        public bool DisableUsbOnReboot
        {
            get { return this.m_DisableUsbOnReboot; }
            set { this.m_DisableUsbOnReboot = value; }
        }

        public GARRALIA.SharedClasses.Enums.Environment Environment
        {
            get { return this.m_Environment; }
            set { this.m_Environment = value; }
        }

        public bool ForceUpdate
        {
            get { return m_ForceUpdate; }
            set { this.m_ForceUpdate = value; }
        }

        /// <summary>
        /// LoadDefaultSettings and the database version check in UpdateDevice may overwrite it.
        /// </summary>
        public bool ForceUpdateDb
        {
            get { return m_ForceUpdateDb; }
            set { this.m_ForceUpdateDb = value; }
        }

        /// <summary>
        /// In the event that database is outdated, force a device update for the indicated DB versions.
        /// </summary>
        public Range ForceUpdateDbIfVersionBetween
        {
            get { return m_ForceUpdateDbIfVersionBetween; }
            set { this.m_ForceUpdateDbIfVersionBetween = value; }
        }

        /// <summary>
        /// Read-only; set only by the outer catch in UpdateDevice.
        /// </summary>
        public Exception Exception
        {
            get { return this.m_Exception; }
        }

        public bool UpdateDb
        {
            get { return this.m_UpdateDb; }
            set { this.m_UpdateDb = value; }
        }

        /// <summary>
        /// True once a DB image has been uploaded. Only a caller can clear it.
        /// </summary>
        public bool DbUpdated
        {
            get { return this.m_DbUpdated; }
            set { this.m_DbUpdated = value; }
        }

        public bool ConfirmDbUpdate
        {
            get { return this.m_ConfirmDbUpdate; }
            set { this.m_ConfirmDbUpdate = value; }
        }

        public bool EnableUpdateImageFtpCaching
        {
            get { return m_EnableUpdateImageFtpCaching; }
            set { m_EnableUpdateImageFtpCaching = value; }
        }

        /// <summary>
        /// If assigned, will use the values in this file rather than the default for the webservice login.
        /// </summary>
        public string CustomLicenseFilePath
        {
            get { return m_CustomLicenseFilePath; }
            set { m_CustomLicenseFilePath = value; }
        }

        public bool IgnoreInvalidLicense
        {
            get { return m_IgnoreInvalidLicense; }
            set { m_IgnoreInvalidLicense = value; }
        }

        /// <summary>
        /// Reads key-bit information from the device over DigitalMessageTransfer and shows the
        /// value at index 20 of p_KeyBit. Failures produce an error box and then a second message
        /// through LogMe.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                KeyBitInfo _keyInfo = new KeyBitInfo();
                this.main.ValidateIPAddress();
                DigitalMessageTransfer _messageProcess = new DigitalMessageTransfer(this.main.ipAddress);

                _messageProcess.ReadKeyBitInformation(_keyInfo);

                //check enable flag
                MessageBox.Show(_keyInfo.p_KeyBit[20].ToString(), "Webservice key enabled");
            }
            catch (Exception _Ex)
            {
                LogMe(_Ex.Message, "z_msgDeviceUpdateError", "z_capDeviceUpdateError", MessageBoxIcon.Hand);
                LogMe("Webservice check failed.", SingletonLogger.Logger.Log.Level.INFO);
            }
        }

        /// <summary>
        /// Sends a GET to the device's xmlservice.cgi. Only a 200 response gives true. Any
        /// exception, including those thrown for error statuses or an unreachable device, gives
        /// false.
        /// </summary>
        public bool checkWsStatus(String ipAddress)
        {
            try
            {
                WebClient client = new WebClient();
                HttpWebRequest httpreq = (HttpWebRequest)WebRequest.Create(string.Format("http://{0}/cgi-bin/xmlservice.cgi", ipAddress));

                using (HttpWebResponse httpres = (HttpWebResponse)httpreq.GetResponse())
                {
                    if (httpres.StatusCode == HttpStatusCode.OK)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Requests the version action and parses the text at /envelope/body/version. A non-numeric
        /// value parses to 0, and with forceWebservice set any OK response returns 0; version "12"
        /// becomes 0. A non-OK response leaves -1, and network or XML errors propagate to the
        /// caller.
        /// </summary>
        public int getWsVersion(String ipAddress)
        {
            int wsVersion = -1;
            string version = "";
            
            WebClient client = new WebClient();
            HttpWebRequest httpreq = (HttpWebRequest)WebRequest.Create(string.Format("http://{0}/cgi-bin/xmlservice.cgi?action=getversion", ipAddress));

            using (HttpWebResponse httpres = (HttpWebResponse)httpreq.GetResponse())
            {
                if (httpres.StatusCode == HttpStatusCode.OK)
                {
                    System.Xml.XmlDocument httpresxml = new System.Xml.XmlDocument();
                    // Disables resolution of external resources referenced by the response XML.
                    httpresxml.XmlResolver = null;
                    httpresxml.Load(httpres.GetResponseStream());

                    // Absolute XPath, so the response root must be envelope with a body element
                    // holding version.
                    version = httpresxml.DocumentElement.SelectSingleNode("/envelope/body/version").InnerText;

                    int.TryParse(version, out wsVersion);

                    if (forceWebservice)
                        wsVersion = 0;
                }
            }

            return wsVersion;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container when there is one, then lets the base class dispose
            // the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OnlineMode));
            this.btn_UpdateDevice = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.worker = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // btn_UpdateDevice
            // 
            resources.ApplyResources(this.btn_UpdateDevice, "btn_UpdateDevice");
            this.btn_UpdateDevice.Name = "btn_UpdateDevice";
            this.btn_UpdateDevice.UseVisualStyleBackColor = true;
            this.btn_UpdateDevice.Click += new System.EventHandler(this.btn_UpdateDevice_Click);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // OnlineMode
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.btn_UpdateDevice);
            this.Name = "OnlineMode";
            this.ResumeLayout(false);
        }
    }
}
