/*
 * Moves data between the PC and a connected device, reached either over USB networking or at a
 * typed IP address. A download fetches the recorded wav files and the device database into a new
 * timestamped local folder, checks that the database and firmware are compatible, and records the
 * download; it can then clear the device by uploading an empty database. The button handlers lead
 * to StartDownload or StartUpload, which disable the controls, validate the address and detect the
 * device type. The detected type sets m_CurrentDeviceType, which m_DatabaseName, m_RecordFilePath
 * and RemoteIP all read. Work is then queued on a FileTransfer and run one item at a time, with
 * p_result checked after each Run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Management;
using System.Threading;
using System.Windows.Forms;
using Infragistics.Win;
using FSM.DotNetSSH.jsch;
using GARRALIA.SharedClasses;
using GARRALIA.SharedClasses.Communication;
using GARRALIA.SharedClasses.Enums;
using MelviVik.GARRALIADevice;
using MelviVik.GARRALIA270;
using GARRALIA280Server;
using ZalnoVio.UIControls;
using Starksoft.Net.Ftp;
using TankTest.BAL;
using TankTest.CustomControls;
using Translation = TankTest.BAL.Translation;
using TankTest.Common;
using TankTest.Common.Dao;
using TankTest.Common.Interfaces;
using TankTest.Properties;
using TankTest.Synchronisation;
using GARRALIA.SharedClasses.Application;
using GARRALIA.SharedClasses;
using System.Linq;
using Microsoft.Win32;

namespace TankTest.Forms
{
    public partial class frmTransfer : Form
    {
        /// <summary>
        /// Worker thread created by StartThread to run WorkerThreadFunction; StopThread signals it
        /// and waits for it to end.
        /// </summary>
        private Thread m_SyncThread;
        private string m_RemoteIP;
        /// <summary>
        /// Backing field of p_result, the flag the transfer steps read after each FileTransfer.Run
        /// to decide between success and failure.
        /// </summary>
        private bool m_result;
        /// <summary>
        /// Stop request signal handed to every FileTransfer; StartThread resets it and StopThread
        /// sets it.
        /// </summary>
        private ManualResetEvent m_EventStopThread;
        /// <summary>
        /// Completion signal handed to every FileTransfer; StartThread resets it and StopThread
        /// waits on it in 100 ms steps.
        /// </summary>
        private ManualResetEvent m_EventThreadStopped;
        public DelegateStatusBarText m_DelegateStatusBarText;
        public DelegateThreadFinished m_DelegateThreadFinished;
        public DelegateProcessInfo m_DelegateProcessInfo;
        /// <summary>
        /// Replaced by a new instance in StartDownload and PerformUpload. StopProcess,
        /// StartProcess, GetAndCheckForBadFPGA and WorkerThreadFunction use whichever instance is
        /// current, so one of those two methods must have run first. Its queue is cleared after
        /// each successful Run so the next Run does not repeat earlier items.
        /// </summary>
        private FileTransfer m_fileTransfer;
        /// <summary>
        /// Unknown until DetectDeviceType succeeds. A failed detection throws before assigning, so
        /// the type from an earlier transfer stays in place. It selects the database name, the
        /// record folder, the USB address and the version rules used in CheckDeviceCompatible and
        /// PerformUpload.
        /// </summary>
        private DeviceType m_CurrentDeviceType;
        private TankTestReporter tankTestReporter1;
        private GARRALIA2xxDriverCheckPanel garraLia2xxDriverCheckPanel1;

        /// <summary>
        /// Stays null until SynchronizeDatabase records a download, and then holds the record it
        /// saved.
        /// </summary>
        public IDownload Download { get; set; }
        public enum FormAction { DownloadData, UploadData };
        FormAction _action;

        /// <summary>
        /// Remote database file name for the detected type. It is empty while the type is Unknown
        /// or any other type, but DetectDeviceType throws before leaving such a type in place.
        /// </summary>
        private string m_DatabaseName
        {
            get
            {
                if (m_CurrentDeviceType == DeviceType.GARRALIA2xx || m_CurrentDeviceType == DeviceType.GARRALIA210Cast)
                {
                    return Settings.DeviceDatabaseName;
                }
                else if (m_CurrentDeviceType == DeviceType.GARRALIA340)
                {
                    return Settings.GARRALIA340DeviceDatabaseName;
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Remote folder holding the recordings and the database. Both download and upload build
        /// their remote paths from it, and it is empty under the same conditions as m_DatabaseName.
        /// </summary>
        private string m_RecordFilePath
        {
            get
            {
                if (m_CurrentDeviceType == DeviceType.GARRALIA2xx || m_CurrentDeviceType == DeviceType.GARRALIA210Cast)
                {
                    return Settings.GARRALIA2xxStandardFilePath;
                }
                else if (m_CurrentDeviceType == DeviceType.GARRALIA340)
                {
                    return Settings.GARRALIA340StandardFilePath;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Setting this switches the form between its two modes: the window title, which transfer
        /// button is visible and focused, and whether the cleanup checkbox is shown.
        /// </summary>
        public FormAction Action
        {
            get { return _action; }
            set
            {
                _action = value;
                switch (_action)
                {
                    case FormAction.DownloadData:
                        this.Text = Translation.Labels.Download_Data_From_GARRALIA270;
                        btnTransfertDownload.Visible = true;
                        btnTransfertUpload.Visible = false;
                        // Focus and Select together make the visible button the default target for
                        // the keyboard.
                        btnTransfertDownload.Focus();
                        btnTransfertDownload.Select();
                        chkCleanupAfterDownload.Visible = true;
                        break;
                    case FormAction.UploadData:
                        this.Text = Translation.Labels.Clear_Data_From_GARRALIA270;
                        btnTransfertDownload.Visible = false;
                        btnTransfertUpload.Visible = true;
                        btnTransfertUpload.Focus();
                        btnTransfertUpload.Select();
                        chkCleanupAfterDownload.Visible = false;
                        break;
                    // A value outside the two defined actions hides both buttons, which leaves the
                    // form with no way to start a transfer.
                    default:
                        btnTransfertDownload.Visible = false;
                        btnTransfertUpload.Visible = false;
                        chkCleanupAfterDownload.Visible = false;
                        break;
                }
            }
        }

        /// <summary>
        /// InitializeComponent has to run first, because the next two calls bind to designer
        /// controls and insert a panel into frmTransfer_Fill_Panel. InitLoadLastSession then
        /// restores the checkbox from the saved settings.
        /// </summary>
        public frmTransfer()
        {
            InitializeComponent();

            InitTankTestReporter();
            AddDriverCheckPanel();

            // Sets the Office2010 colour scheme that Infragistics controls share across the
            // application, not only on this form.
            Infragistics.Win.Office2010ColorTable.ColorScheme = Office2010ColorScheme.Silver;
            this.m_DelegateThreadFinished = new DelegateThreadFinished(ThreadFinished);
            this.m_DelegateProcessInfo = new DelegateProcessInfo(ProcessInfo);
            this.m_EventStopThread = new ManualResetEvent(false);
            this.m_EventThreadStopped = new ManualResetEvent(false);

            // StartDownload creates one timestamped subfolder beneath this folder for each
            // download.
            if (!Directory.Exists(Settings.DataFolder))
            {
                Directory.CreateDirectory(Settings.DataFolder);
            }
            this.InitLoadLastSession();


            // Stays Unknown until DetectDeviceType runs. Until then RemoteIP uses the
            // non-GARRALIA340 address in USB mode.
            this.m_CurrentDeviceType = DeviceType.Unknown;
           
        }

        /// <summary>
        /// Builds a fresh TankTestReporter with default values. The two bindings below, however,
        /// read and write TankTestReporter.Default, so the connection mode and IP shown on the form
        /// come from the saved settings and not from tankTestReporter1.
        /// </summary>
        private void InitTankTestReporter()
        {
            this.tankTestReporter1 = new TankTestReporter();
            this.tankTestReporter1.App_Environment = GARRALIA.SharedClasses.Enums.Environment.Press;
            this.tankTestReporter1.App_SoftwareCode = SoftwareCode.TankTestReporter;
            this.tankTestReporter1.DocumentOperatorLocation = "Documents\\Logs";
            this.tankTestReporter1.DocumentOperatorTemplate = "Templates\\GARRALIA Log Template.docx";
            this.tankTestReporter1.DocumentSurveyFirstPageTemplate = "Templates\\GARRALIA TemplateFirstPage.docx";
            this.tankTestReporter1.DocumentSurveyLocation = "Documents\\Surveys";
            this.tankTestReporter1.DocumentSurveyTemplate = "Templates\\GARRALIA Template.docx";
            this.tankTestReporter1.ImageLayout = "Symbols";
            this.tankTestReporter1.LastSelectedClearDeviceAfterDownload = false;
            this.tankTestReporter1.LastSelectedOperator = "";
            this.tankTestReporter1.LastSelectedTemplate = "";
            this.tankTestReporter1.SettingsKey = "";
            this.tankTestReporter1.StartupView = 0;
            this.tankTestReporter1.TransfertIP = "192.168.200.1";
            this.tankTestReporter1.TransfertMode = 0;
            // These bindings keep every change in TankTestReporter.Default, which SaveSession
            // persists.
            this.grpConnection.DataBindings.Add(new Binding("Selected", TankTestReporter.Default, "TransfertMode", true, DataSourceUpdateMode.OnPropertyChanged));
            // Assigned again after binding so the stored mode shows right away. In the designer
            // the USB radio button carries Tag "0" and the custom one Tag "1".
            this.grpConnection.Selected = TankTestReporter.Default.TransfertMode;
            this.txt_ImportIP.DataBindings.Add(new Binding("Text", TankTestReporter.Default, "TransfertIP", true, DataSourceUpdateMode.OnPropertyChanged));
            // The bound Text pushes every edit back into TankTestReporter.Default.TransfertIP as
            // the user types.
            this.txt_ImportIP.Text = TankTestReporter.Default.TransfertIP;
        }

        /// <summary>
        /// Adds the driver check panel in code, docked to the top of the fill panel's client area.
        /// </summary>
        private void AddDriverCheckPanel()
        {
            this.garraLia2xxDriverCheckPanel1 = new GARRALIA2xxDriverCheckPanel();
            this.garraLia2xxDriverCheckPanel1.BackColor = Color.White;
            this.garraLia2xxDriverCheckPanel1.Name = "garraLia2xxDriverCheckPanel1";
            this.garraLia2xxDriverCheckPanel1.Dock = DockStyle.Top;
            this.frmTransfer_Fill_Panel.ClientArea.Controls.Add(this.garraLia2xxDriverCheckPanel1);
            // The designer adds pnlBottom and then pnlMain, so index 2 puts this panel after both
            // in the control order. WinForms uses that order to decide how docking is applied.
            this.frmTransfer_Fill_Panel.ClientArea.Controls.SetChildIndex(this.garraLia2xxDriverCheckPanel1, 2);
        }

        private void frmTransfer_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the form writes the cleanup choice, the connection mode and the IP back to
            // the saved settings.
            SaveSession();
        }

        private void InitLoadLastSession()
        {
            chkCleanupAfterDownload.Checked = TankTestReporter.Default.LastSelectedClearDeviceAfterDownload;
        }

        private void SaveSession()
        {
            // Only the checkbox is copied by hand; the mode and IP already reached Default through
            // their bindings. Save then persists all three values.
            TankTestReporter.Default.LastSelectedClearDeviceAfterDownload = chkCleanupAfterDownload.Checked;
            TankTestReporter.Default.Save();
        }

        #region Transfer functions

        private void btnTransfertDownload_Click(object sender, EventArgs e)
        {
            StartDownload();
        }

        private void btnTransfertUpload_Click(object sender, EventArgs e)
        {
            StartUpload();
        }

        /// <summary>
        /// Only GARRALIA2xx, GARRALIA210Cast and GARRALIA340 are accepted. Anything else throws, so m_DatabaseName
        /// and m_RecordFilePath are never empty once this returns.
        /// </summary>
        private void DetectDeviceType()
        {
            // The control exists only to probe for a device and is disposed once detection ends.
            using (GARRALIADeviceUserControl garraLiaDeviceUserControl = new GARRALIADeviceUserControl(SoftwareCode.TankTestReporter, null))
            {
                if (btn_USB.Checked)
                {
                    garraLiaDeviceUserControl.TryDetectUSBDevice();
                }
                else
                {
                    // In custom mode RemoteIP returns the text the user typed, so the probe goes
                    // to that address.
                    garraLiaDeviceUserControl.TryDetectUSBDevice(this.RemoteIP);
                }
                if (garraLiaDeviceUserControl.CurrentConnectedDevice.p_DeviceType == DeviceType.GARRALIA2xx || garraLiaDeviceUserControl.CurrentConnectedDevice.p_DeviceType == DeviceType.GARRALIA210Cast || garraLiaDeviceUserControl.CurrentConnectedDevice.p_DeviceType == DeviceType.GARRALIA340)
                {
                    this.m_CurrentDeviceType = garraLiaDeviceUserControl.CurrentConnectedDevice.p_DeviceType;
                }
                else
                {
                    throw new Exception(Translation.Labels.NoDeviceDetected);
                }
            }
        }

        /// <summary>
        /// Runs the whole download on the UI thread: search for the device, fetch the files, check
        /// compatibility, record the download and, optionally, clear the device. The finally block
        /// re-enables the controls and shows Ready on every exit, including the early return after
        /// a failed file and any thrown exception.
        /// </summary>
        private void StartDownload()
        {
            try
            {
                EnableControls(false);

                ProcessInfo(Translation.Labels.Transfer_Searching_For_Device);
                // Validation runs before detection, so a malformed custom address throws before
                // any connection is attempted.
                ValidateIP();
                DetectDeviceType();

                System.Threading.Thread.Sleep(500); // Give some time for the network to initialise;

                // Build Folder & File Paths
                string timestamp = DateTime.Now.ToString(Settings.FileAndFolderTimestampFormat);
                // The folder is named by Settings.FileAndFolderTimestampFormat. If a folder of
                // that name already exists, a space, a dash and the milliseconds are appended, so
                // "X" becomes "X -042".
                string folderPath = System.IO.Path.Combine(Settings.DataFolder, timestamp);
                if (Directory.Exists(folderPath))
                {
                    folderPath = folderPath + DateTime.Now.ToString(" -fff");
                }
                Directory.CreateDirectory(folderPath);
                // Local path of the downloaded database. The compatibility check and
                // SynchronizeDatabase read it after the loop.
                string destFilePath = System.IO.Path.Combine(folderPath, m_DatabaseName);
                
                // Get record file list;
                m_fileTransfer = new FileTransfer(m_EventStopThread, m_EventThreadStopped, this, RemoteIP, m_CurrentDeviceType);
                // The FileTransfer reports progress through this handler, which moves
                // progressBarSync.
                m_fileTransfer.UpdateProgressBarEvent += new DelegateUpdateProgressBar(this.UpdateProgressBar);

                ProcessInfo(Translation.Labels.Transfer_Searching_For_Waves);
                string wavPattern = System.IO.Path.Combine(m_RecordFilePath, "*.wav");
                // The database name is appended after the wav listing, so the same loop fetches
                // the database last.
                List<string> wavFiles = m_fileTransfer.GetRemoteFileList(wavPattern); //here the wav files are the normal files
                wavFiles.Add(m_DatabaseName);
                ProcessInfo(Translation.Labels.Transfer_Starting_Download);
                foreach (string wavFile in wavFiles) // here the wav file is the normal filepath
                {
                    // Blank entries in the list are skipped.
                    if(wavFile.Trim() == string.Empty)
                        continue;

                    string fileName = Path.GetFileName(wavFile);
                    string destPath = Path.Combine(folderPath, fileName);
                    // Each source path is rebuilt from m_RecordFilePath and the bare file name,
                    // whatever form the listing returned. The database is therefore expected in
                    // the same remote folder as the recordings.
                    string sourcePath = Path.Combine(m_RecordFilePath, fileName);
                    // A database missing on the device is skipped rather than treated as an error.
                    // CheckDeviceCompatible then finds no local copy and reports that the database
                    // was not found.
                    if (fileName == m_DatabaseName && !(m_fileTransfer.FileExistsOnLinux(sourcePath)))
                        continue;

                    // Each file is queued and run on its own. On failure a message names the file
                    // and the address and the whole download stops; files fetched before that stay
                    // in folderPath.
                    m_fileTransfer.AddDownloadScpFile(destPath, sourcePath);
                    m_fileTransfer.Run();
                    
                    if (!this.p_result)
                    {
                        MessageBox.Show(string.Format(Translation.Labels.Transfer_Error_FileDownload, fileName, RemoteIP));
                        return;
                    }

                    m_fileTransfer.ClearFileList();
                }

                // Check the downloaded database for compatibility //
                ProcessInfo(Translation.Labels.Transfer_Download_Finished+"..." + (Translation.Labels.Transfer_CompatibilityCheck_Started) + ".");
                // Only a compatible database is recorded, and the device is cleared only after the
                // record has been saved and the option is checked. The message PerformUpload fills
                // in is not shown here; anything it throws reaches the catch below.
                if (CheckDeviceCompatible(destFilePath))
                {
                    // Sync downloaded with actual DB
                    ProcessInfo(Translation.Labels.Transfer_FinalSync_Started);
                    // Clear database if the option is activated and the download was recorded //
                    if (SynchronizeDatabase(destFilePath) && chkCleanupAfterDownload.Checked)
                    {
                        string msg = "";
                        PerformUpload(ref msg);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                // JSchException comes from the SSH library, so a hint to check the device is added
                // to its message.
                if (ex is JSchException)
                {
                    msg += System.Environment.NewLine + System.Environment.NewLine + Translation.Labels.Transfer_Error_PleaseVerifyDevice;
                }

                MessageBox.Show(msg);
            }
            finally
            {
                ProcessInfo(Translation.Labels.Transfer_Ready);
                EnableControls(true);
            }
        }

        /// <summary>
        /// Nothing happens unless the user confirms the loss of data. After confirmation msg is
        /// handed to PerformUpload by reference and may be overwritten there. Version errors thrown
        /// by PerformUpload are shown by the catch below.
        /// </summary>
        private void StartUpload()
        {
            // Confirm action (lose data) //
            string msg = Translation.Labels.Transfer_ClearConfirmMsg + "\n" +
                Translation.Labels.Transfer_ClearConfirmMsg_LoseData;
            if (CustomMessageBox.Show(msg
                , Translation.Labels.Transfer_ClearConfirmCaption
                , CustomMessageBox.eDialogButtons.OKCancel
                , Resources.Warning) == DialogResult.OK)
            {
                try
                {
                    EnableControls(false);
                    ValidateIP();
                    DetectDeviceType();
                    PerformUpload(ref msg);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                finally
                {
                    EnableControls(true);
                }
            }
        }

        /// <summary>
        /// Clears the device by uploading an empty database and deleting the recordings.
        /// StartUpload and StartDownload call it, and it needs m_CurrentDeviceType already set by
        /// DetectDeviceType. For GARRALIA340 the device's database version is checked before
        /// anything is overwritten. Other device types get their application process stopped and
        /// started again afterwards.
        /// </summary>
        private void PerformUpload(ref string msg)
        {
            try
            {
                ProcessInfo(Translation.Labels.Transfer_Upload_Started);

                // Prepare EMPTY database for uploading //
                if (m_CurrentDeviceType == DeviceType.GARRALIA340)
                {
                    // The embedded empty database for the device type is written to
                    // Settings.EmptyDatabasePath, replacing any file already there.
                    File.WriteAllBytes(Settings.EmptyDatabasePath, Resources.EmptyGARRALIA340Database);
                }
                else
                {
                    File.WriteAllBytes(Settings.EmptyDatabasePath, Resources.EmptyDeviceDatabase);
                }

                // Remote target path; it matches the path the download reads the database from.
                string destFilePath = System.IO.Path.Combine(this.m_RecordFilePath, m_DatabaseName);

                m_fileTransfer = new FileTransfer(m_EventStopThread, m_EventThreadStopped, this, RemoteIP, m_CurrentDeviceType);
                m_fileTransfer.UpdateProgressBarEvent += new DelegateUpdateProgressBar(this.UpdateProgressBar);
                if (m_CurrentDeviceType == DeviceType.GARRALIA340)
                {
                    ProcessInfo(Translation.Labels.Transfer_CompatibilityCheck_Started + ".");
                    // The GARRALIA340 database version is read from the device's application
                    // version info. A value that is not an integer throws ErrorMsg_DB_Parse.
                    GARRALIA280Communication comm = new GARRALIA280Communication();
                    string garraLia340DbVersion = comm.GetGARRALIA340AppVersion().p_Garralia280_db_version;
                    int versionNo;
                    if (!int.TryParse(garraLia340DbVersion, out versionNo))
                    {
                        throw new Exception(Translation.Labels.ErrorMsg_DB_Parse);
                    }
                    else
                    {
                        // The GARRALIA340 database version must equal Settings.MaximumDatabaseVersion
                        // exactly. With a maximum of 5, version 4 asks for a device update ("4 <
                        // 5") and version 6 asks for a software update. Both throw before anything
                        // is uploaded.
                        if (versionNo < Settings.MaximumDatabaseVersion)
                        {
                            // Show message
                            ProcessInfo(string.Format(Translation.Labels.Transfer_Error_DataUpload, RemoteIP));
                            msg = Translation.Labels.Error_Incompatible_software_database + "\n\n";
                            msg += Translation.Labels.Current_Database_Version + ": " + garraLia340DbVersion + " < " + Settings.MaximumDatabaseVersion.ToString() + "\n\n";
                            msg += Translation.Labels.Please_Update_Device;

                            throw new Exception(msg);
                        }
                        else if (versionNo > Settings.MaximumDatabaseVersion)
                        {
                            // Show message
                            ProcessInfo(string.Format(Translation.Labels.Transfer_Error_DataUpload, RemoteIP));
                            msg = Translation.Labels.Error_Incompatible_device_database + "\n\n";
                            msg += Translation.Labels.Current_Database_Version + ": " + garraLia340DbVersion + " > " + Settings.MaximumDatabaseVersion.ToString() + "\n\n";
                            msg += Translation.Labels.Please_Update_Software;

                            throw new Exception(msg);
                        }
                    }
                }
                // The device database is overwritten only after the GARRALIA340 version check has
                // passed; any throw above skips this.
                m_fileTransfer.AddUploadScpFile(Settings.EmptyDatabasePath, destFilePath);
                m_fileTransfer.Run();
                m_fileTransfer.ClearFileList();

                // A failed upload shows its message and returns normally without throwing. The wav
                // files are deleted only after a successful upload.
                if (!this.p_result)
                {
                    msg = string.Format(Translation.Labels.Transfer_Error_DataUpload, RemoteIP);
                    MessageBox.Show(msg);
                }
                else
                {
                    // Delete all wav files
                    string wavPattern = System.IO.Path.Combine(m_RecordFilePath, "*.wav");
                    // A single wildcard pattern asks for every wav file in the record folder to be
                    // deleted.
                    this.m_fileTransfer.DeleteFile(wavPattern);
                    if (m_CurrentDeviceType == DeviceType.GARRALIA340)
                    {
                        GARRALIA280Communication comm = new GARRALIA280Communication();
                        // Server messages are shown in the status label while the connection is
                        // open. The handler is detached after Stop, so repeated clears do not
                        // stack handlers.
                        comm.OnServerMessage += GARRALIA340ServerMessage;
                        if (comm.Start(true)) // Required to set the timestamps!
                        {
                            comm.setDateTime();
                        }
                        // Stop runs even when Start fails; only setDateTime depends on a
                        // successful start.
                        comm.Stop(true, false);
                        comm.OnServerMessage -= GARRALIA340ServerMessage;
                    }
                    else
                    {
                        // Other device types stop and restart the named application process after
                        // its database has been replaced.
                        this.StopProcess("garralia270app");
                        this.StartProcess("garralia270app", true);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Resets the status label to Ready on every exit, including a rethrown exception.
                this.ProcessInfo(Translation.Labels.Transfer_Ready);
            }
        }

        /// <summary>
        /// Passes device server messages straight to the status label; the log level is ignored.
        /// </summary>
        private void GARRALIA340ServerMessage(string msg, LogLevel loglevel)
        {
            ProcessInfo(msg);
        }

        /// <summary>
        /// Queues a process stop on the current m_fileTransfer and runs it. The outcome is written
        /// to the status label and returned.
        /// </summary>
        private bool StopProcess(string _processName)
        {
            ProcessInfo(Translation.Labels.Transfer_Stop_Process + " " + _processName + ".");
            this.m_fileTransfer.AddProcessScp(_processName);
            this.m_fileTransfer.Run();
            this.m_fileTransfer.ClearFileList();

            if (!this.p_result)
            {
                ProcessInfo(_processName + " " + (Translation.Labels.Transfer_Stop_Process_Failed));
                return false;
            }
            else
            {
                ProcessInfo(_processName + " " + (Translation.Labels.Transfer_Stop_Process_Success));
                return true;
            }
        }

        /// <summary>
        /// Queues the named process as a command on the current m_fileTransfer, passing
        /// suppressLoggingOutput through. The outcome is reported the same way as in StopProcess.
        /// </summary>
        private bool StartProcess(string _processName, bool suppressLoggingOutput)
        {
            ProcessInfo(Translation.Labels.Transfer_Start_Process + " " + _processName + ".");
            this.m_fileTransfer.AddCommandScp(_processName, true, suppressLoggingOutput);
            this.m_fileTransfer.Run();
            this.m_fileTransfer.ClearFileList();

            if (!this.p_result)
            {
                ProcessInfo(_processName + " " + (string.Format(TankTest.BAL.Translation.Labels.Transfer_Start_Process_Failed, m_CurrentDeviceType.ToString())));
                return false;
            }
            else
            {
                ProcessInfo(_processName + " " + (Translation.Labels.Transfer_Start_Process_Sucess));
                return true;
            }
        }

        /// <summary>
        /// In USB mode the address depends on the detected device type. It falls back to the
        /// non-GARRALIA340 address while m_CurrentDeviceType is still Unknown. Reading this property
        /// also overwrites m_RemoteIP.
        /// </summary>
        private string RemoteIP
        {
            get
            {
                if (btn_USB.Checked)
                {
                    if (m_CurrentDeviceType == DeviceType.GARRALIA340)
                    {
                        m_RemoteIP = "192.168.210.1";
                    }
                    else
                    {
                        m_RemoteIP = "192.168.200.1";
                    }
                }
                else
                {
                    m_RemoteIP = txt_ImportIP.Text;
                }
                return m_RemoteIP;
            }
        }

        private void ValidateIP()
        {
            if (btn_USB.Checked)
            {
                m_RemoteIP = this.RemoteIP;
            }
            else
            {
                m_RemoteIP = this.txt_ImportIP.Text;

                string[] ipNumbers = txt_ImportIP.Text.Split('.');

                // Check if the ip has the correct format (4 pieces seperated by dots) //
                if (ipNumbers.Length == 4)
                {
                    int count = 1;
                    foreach (string ipNumber in ipNumbers)
                    {
                        // Check if the ip pieces have the correct value //
                        if (Convert.ToByte(ipNumber) >= 255)
                        {
                            throw new Exception(Translation.Labels.Transfer_IP_Address_Format_Higher);
                        }
                        count++;
                    }
                }
                else
                {
                    throw new Exception(Translation.Labels.Transfer_IP_Address_Format_Incorrect);
                }
            }
        }

        /// <summary>
        /// Entry point of m_SyncThread; it runs whatever is queued on the current m_fileTransfer.
        /// </summary>
        private void WorkerThreadFunction()
        {
            this.m_fileTransfer.Run();
        }

        /// <summary>
        /// Sets the stop event, then waits up to 100 ms at a time for the stopped event, pumping
        /// messages between waits. The loop ends when the event is signalled or the thread exits.
        /// </summary>
        private void StopThread()
        {
            if (this.m_SyncThread != null && this.m_SyncThread.IsAlive)
            {
                this.m_EventStopThread.Set();
                while (this.m_SyncThread.IsAlive)
                {
                    ManualResetEvent[] objectArray = new ManualResetEvent[] { this.m_EventThreadStopped };
                    if (WaitHandle.WaitAll(objectArray, 100, true))
                    {
                        break;
                    }
                    Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// The transfers block the UI thread, so DoEvents is needed for the label to repaint. It
        /// also lets clicks through, which is why the transfer methods disable the controls first.
        /// </summary>
        public void ProcessInfo(string s)
        {
            this.lbl_Status.Text = s;
            Application.DoEvents();
        }
        /// <summary>
        /// Minimum and Maximum are set before Value, which must fall inside that range or the
        /// ProgressBar throws.
        /// </summary>
        private void SetupProgressBar(int min, int max, int value)
        {
            this.progressBarSync.Minimum = min;
            this.progressBarSync.Maximum = max;
            this.progressBarSync.Value = value;
        }
        /// <summary>
        /// Value must lie between the bar's Minimum and Maximum, or the ProgressBar throws.
        /// </summary>
        private void UpdateProgressBar(int value)
        {
            this.progressBarSync.Value = value;
        }
        private void StatusBarText(string s)
        {
            this.lbl_Status.Text = s;
        }
        /// <summary>
        /// A failed run shows the last status text as its error. The form then always closes with
        /// DialogResult.OK.
        /// </summary>
        private void ThreadFinished()
        {
            if (!this.p_result)
            {
                MessageBox.Show(this.lbl_Status.Text);
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Both events are reset first so a signal left over from an earlier run does not stop the
        /// new thread at once.
        /// </summary>
        private void StartThread()
        {
            this.m_EventStopThread.Reset();
            this.m_EventThreadStopped.Reset();

            this.m_SyncThread = new Thread(new ThreadStart(WorkerThreadFunction));
            this.m_SyncThread.Name = "Synchronisation Thread";
            this.m_SyncThread.Start();
        }
        private void btnStopThread_Click(object sender, EventArgs e)
        {
            this.StopThread();
        }

        /// <summary>
        /// Ctrl+C only changes the status text. The key is still passed on to normal dialog
        /// handling.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.C))
            {
                this.lbl_Status.Text = "Stopping synchronisation thread";
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// The transfer methods read this after each FileTransfer.Run.
        /// </summary>
        public bool p_result
        {
            get { return this.m_result; }
            set { this.m_result = value; }
        }

        private void OnLoad_TransferForm(object sender, EventArgs e)
        {
            StartThread();
        }

        #endregion
        #region "Check Database version"
        /// <summary>
        /// Judges the downloaded database and the device together. Database facts come from the
        /// local copy, and firmware and FPGA come from the device over the network. At most one
        /// message box is shown: an old firmware takes precedence over database problems. The
        /// result is true only when the version rules pass and the firmware is new enough. Example:
        /// with a minimum of 3 and maximum of 5, a non-GARRALIA340 database of version 4 passes,
        /// and version 6 fails.
        /// </summary>
        private bool CheckDeviceCompatible(string downloadDatabasePath)
        {
            bool isCompatible = true;
            bool pcInfoNotFound = false;
            bool hasValidTreeNodeStructure = true;

            IDeviceInformation deviceInformationFromXML = null; // from firmware
            IPCInformation pcInfo = null;
            string dbVersion = "??";
            string sMessage = "";
            // When the database was skipped during the download, no local copy exists and pcInfo
            // stays null.
            if (File.Exists(downloadDatabasePath))
            {
                pcInfo = PCInformationController.GetData(downloadDatabasePath);
            } // Database not found;
            // Uses RemoteIP, so it relies on the device type already detected.
            deviceInformationFromXML = getDeviceInfoFromXML();


            if (pcInfo != null)
            {
                dbVersion = pcInfo.SQLiteVersion.ToString();
                // The tree structure is checked only when the database was read; otherwise it
                // counts as valid. A failure adds a note to the version text and leads to the
                // "clear device" message below.
                hasValidTreeNodeStructure = TreeNodeController.HasValidTreeNodeStructure(downloadDatabasePath);
                if (!hasValidTreeNodeStructure)
                    dbVersion = dbVersion + "\n   --> " + Translation.Labels.Transfer_CheckDeviceCompatible_Tree_Failed;
            }
            else
            {
                pcInfoNotFound = true;
                dbVersion = " --> " + Translation.Labels.Transfer_CheckDeviceCompatible_DB_NotFound;
            }

            // Check if firmware version is too old //
            if (m_CurrentDeviceType != DeviceType.GARRALIA340)
            {
                // Only warns about an old FPGA. Compatibility is decided by the database version
                // checks below.
                HasValidFPGA(deviceInformationFromXML);
                // The && order matters: pcInfo is null whenever pcInfoNotFound is true, and
                // short-circuiting keeps its SQLiteVersion from being read. Non-GARRALIA340 devices
                // need Minimum <= version <= Maximum.
                isCompatible = !pcInfoNotFound
                    && pcInfo.SQLiteVersion >= Settings.MinimumDatabaseVersion
                    && pcInfo.SQLiteVersion <= Settings.MaximumDatabaseVersion;
            }
            else if (m_CurrentDeviceType == DeviceType.GARRALIA340)
            {
                // A GARRALIA340 database must have been written by SoftwareCode.GARRALIA280, or an
                // incompatible-software line starts the message.
                bool isIncorrectApp = !pcInfoNotFound && pcInfo.SoftwareID != (int)SoftwareCode.GARRALIA280;
                if (isIncorrectApp)
                {
                    sMessage += Translation.Labels.Error_Incompatible_software_database + "\n\n";
                }
                // GARRALIA340 needs a database written by SoftwareCode.GARRALIA280 and only checks the lower
                // version bound. The short-circuit again keeps a null pcInfo from being read.
                isCompatible = !(pcInfoNotFound || isIncorrectApp)
                    && pcInfo.SQLiteVersion >= Settings.MinimumDatabaseVersion;
            }

            // Build message info //
            sMessage += BuildIncompatibiltyMessage(deviceInformationFromXML, dbVersion, isCompatible, m_CurrentDeviceType);

            // Check firmware version needs to be bigger then;
            if (m_CurrentDeviceType == DeviceType.GARRALIA340 && deviceInformationFromXML.Firmware <= Settings.GARRALIA340MinimumFirmwareVersion)
            {
                // GARRALIA340 firmware must be strictly above its minimum, while other types may
                // equal theirs. With a minimum of 10, a GARRALIA340 on firmware 10 fails and
                // another type on 10 passes.
                sMessage += Translation.Labels.Please_Update_Device;

                // Firmware too old //
                isCompatible = false;
                MessageBox.Show(null, sMessage, Translation.Labels.Transfer_Error_IncompatibilityCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (m_CurrentDeviceType != DeviceType.GARRALIA340 && deviceInformationFromXML.Firmware < Settings.MinimumFirmwareVersion)
            {
                sMessage += Translation.Labels.Please_Update_Device;

                // Firmware too old //
                isCompatible = false;
                MessageBox.Show(null, sMessage, Translation.Labels.Transfer_Error_IncompatibilityCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (!isCompatible || !hasValidTreeNodeStructure)
            {
                sMessage += Translation.Labels.Please_Clear_Device+ " " + Translation.Labels.Clear_Device_Will_Upload_Empty_Database;
                // If only the tree structure failed, the version check still passed, so the box
                // uses a warning icon instead of an error.
                MessageBoxIcon icon = (isCompatible ? MessageBoxIcon.Exclamation : MessageBoxIcon.Error);
                MessageBox.Show(null, sMessage, Translation.Labels.Transfer_Error_IncompatibilityCaption, MessageBoxButtons.OK, icon);
            }

            return isCompatible;
        }

        /// <summary>
        /// Builds the firmware, FPGA and database version summary used in the incompatibility box.
        /// The leading error line appears only when canContinue is false. The required database
        /// version prints as one number when minimum and maximum are equal and as "3 - 5" when they
        /// are 3 and 5.
        /// </summary>
        private static string BuildIncompatibiltyMessage(IDeviceInformation deviceInformationFromXML, string dbVersion, bool canContinue, DeviceType deviceType)
        {
            string sMessage = "";
            if (!canContinue)
            {
                sMessage = sMessage + Translation.Labels.Transfer_Error_IncompatibilityMsg + "\n\n";
            }   
            // The sign shown matches the firmware rule below: ">" for GARRALIA340, ">=" otherwise.
            int checkVersion = (deviceType == DeviceType.GARRALIA340) ? Settings.GARRALIA340MinimumFirmwareVersion : Settings.MinimumFirmwareVersion;
            string comparisonString = (deviceType == DeviceType.GARRALIA340) ? ">" : ">=";
            sMessage += string.Format(
              "   {0}\n" +
              "   {1}\n\n" +
              "   {2}\n\n" +
                "   {3}\n" +
              "   {4}\n\n", 
                Translation.Labels.Required_Firmware_Version +": "+comparisonString+" "+ checkVersion.ToString(),
                Translation.Labels.Current_Firmware_Version+": "+deviceInformationFromXML.Firmware.ToString(),
                "FPGA: " + deviceInformationFromXML.Fpga.ToString(),
                Translation.Labels.Required_Database_Version + ": " +(Settings.MinimumDatabaseVersion == Settings.MaximumDatabaseVersion ? Settings.MinimumDatabaseVersion.ToString() : Settings.MinimumDatabaseVersion.ToString() + " - " + Settings.MaximumDatabaseVersion.ToString()),
                Translation.Labels.Current_Database_Version + ": " + dbVersion);

            return sMessage;
        }

        /// <summary>
        /// FPGA versions of 380 and above pass without checks. Below 380 every version is flagged
        /// except 377, which is flagged only when its bitstream header shows the bad build.
        /// Example: FPGA 375 shows a warning naming "375". The method returns false exactly when
        /// the warning was shown.
        /// </summary>
        private bool HasValidFPGA(IDeviceInformation deviceInformationFromXML)
        {
            bool hasInvalidFpga = false;
            string fpgaVersionString = "";

            if (deviceInformationFromXML.Fpga < 380) // There are some FPGA's (<380) which can not run the newly created database
            {           
                if (deviceInformationFromXML.Fpga == 377) // Possible that the data is version 2011/05/11. But there exist also a 377 version 2013/03/21 where the data is working...
                {
                    hasInvalidFpga = GetAndCheckForBadFPGA();
                    fpgaVersionString = hasInvalidFpga ? "377 (2011/05/11)" : "377 (2013/03/21)";
                }
                else
                {
                    hasInvalidFpga = true;
                    fpgaVersionString = deviceInformationFromXML.Fpga.ToString();
                }

                if (hasInvalidFpga)
                {
                    string sCaption = Translation.Labels.Transfer_Warning_IncompatibleFpgaCaption;
                    MessageBox.Show(null, string.Format( Translation.Labels.Transfer_Warning_IncompatibleFpga +
                        System.Environment.NewLine + System.Environment.NewLine + Translation.Labels.Transfer_Warning_UnreliableResults +
                        System.Environment.NewLine + System.Environment.NewLine + Translation.Labels.Transfer_Warning_UpdateDevice, fpgaVersionString), sCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }                
            }

            return !hasInvalidFpga;
        }

        /// <summary>
        /// Get the bitstream from the device, check the header for invalid FPGA encoding
        /// </summary>
        /// <returns></returns>
        private bool GetAndCheckForBadFPGA()
        {
            // Downloads the FPGA bitstream from the device into Settings.UpdateFolder and compares
            // its start with a fixed header. A failed download is reported in the status label and
            // counts as not bad.
            bool hasInvalidFpga = false;

            // Transfer header
            string source_file = "/uboot/garralia270.bit";
            string local_path = Path.Combine(Settings.UpdateFolder, "garralia270_versioncheck.bit");
            if (!Directory.Exists(Settings.UpdateFolder))
            {
                Directory.CreateDirectory(Settings.UpdateFolder);
            }

            this.m_fileTransfer.AddDownloadScpFile(local_path, source_file);
            this.m_fileTransfer.Run();

            // Reading header
            if (!this.p_result)
            {
                this.ProcessInfo(Translation.Labels.Transfer_CheckDeviceCompatible_FPGA_Failed);
            }
            else
            {
                this.m_fileTransfer.ClearFileList();
                // File.OpenText decodes the bytes as text and ReadLine stops at the first line
                // break, so only the start of the file is compared.
                using (StreamReader reader = File.OpenText(local_path))
                {
                    string sLine = reader.ReadLine();
                    if (sLine.StartsWith("\0\t\u000F\uFFFD\u000F\uFFFD\u000F\uFFFD\u000F\uFFFD\0\0\u0001a\0%sdt270_toplevel.ncd;HW_TIMEOUT=FALSE\0b\0\u000B3s400ft256\0c\0\u000B2011/05/11"))
                    {
                        hasInvalidFpga = true;
                    }
                }
            }

            return hasInvalidFpga;
        }

        #endregion

        #region Synchronize device database
        /// <summary>
        /// Records the download, named by the timestamp folder and database file name. LastEntry
        /// stays null when the database holds no measurements. False when it could not be recorded.
        /// </summary>
        private bool SynchronizeDatabase(string downloadDatabasePath)
        {
            try
            {
                FileInfo downloadInfo = new FileInfo(downloadDatabasePath);

                // Device information has to be present in the downloaded database. Without it the
                // exception below is shown and false is returned, which also skips the cleanup
                // upload.
                IDeviceInformation devInfo = DeviceInformationController.GetData(downloadDatabasePath);
                if (devInfo == null)
                {
                    throw new NullReferenceException(Translation.Labels.Transfer_Error_DeviceInfoIsNull);
                }

                // A database without measurements leaves LastEntry null rather than failing.
                IMeasurementBase lastMeasurement = MeasurementController.GetLastMeasurement(downloadDatabasePath);
                DateTime? lastEntry = null;
                if (lastMeasurement != null)
                {
                    lastEntry = lastMeasurement.RecordedOn;
                }

                this.Download = new TankTest.Common.Download();
                this.Download.DownloadedOn = DateTime.Now;
                this.Download.DbFile = downloadInfo.Name;
                // FolderName is the timestamped folder the download created, possibly with the
                // millisecond suffix.
                this.Download.FolderName = downloadInfo.Directory.Name;
                this.Download.EquipmentNr = devInfo.EquipmentNr;
                this.Download.LastEntry = lastEntry;

                // Only a successful save returns true; any exception from the controllers is shown
                // and turns into false.
                DownloadController.Save(this.Download);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }
        #endregion

        #region Form control functions
        /// <summary>
        /// Enables or disables every control that could start another transfer or change the
        /// connection, and sets the cursor to match. DoEvents makes the change visible before the
        /// blocking work begins.
        /// </summary>
        private void EnableControls(bool enable)
        {
            this.btnTransfertDownload.Enabled = enable;
            this.btnTransfertUpload.Enabled = enable;
            this.grpConnection.Enabled = enable;
            this.chkCleanupAfterDownload.Enabled = enable;
            if (enable)
            {
                Cursor.Current = Cursors.Default;
            }
            else
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            Application.DoEvents();
        }
        #endregion


        /// <summary>
        /// Always returns a DeviceInformation. When the device gives no info, its fields keep their
        /// defaults instead of being null. The address comes from RemoteIP, which in USB mode
        /// depends on the detected type.
        /// </summary>
        private IDeviceInformation getDeviceInfoFromXML()
        {
            IDeviceInformation dev = new DeviceInformation();
            using (GARRALIADeviceUserControl garraliaDevice = new GARRALIADeviceUserControl(SoftwareCode.TankTestReporter, GARRALIA.SharedClasses.Enums.Environment.Press, 123))
            {
                    using (OnlineMode online = garraliaDevice.Online)
                    {
                        GARRALIADeviceInfo devInfo = online.GetDeviceInfo(RemoteIP,"garralia270" , true);
                        if (devInfo != null)
                        {
                            dev.CalibratedTillDate = devInfo.p_CalibrationDueDate;
                            dev.EquipmentNr = devInfo.p_EquipmentNr;
                            dev.Firmware = devInfo.p_FirmwareVersionNo;
                            dev.Fpga = devInfo.p_FpgaVersionNo;
                            dev.Kernel = devInfo.p_KernelVersionNo;
                            dev.PcbId = devInfo.p_PcbId;
                            dev.PcbNr = devInfo.p_PcbNr;
                            dev.PcbIssue = devInfo.p_PcbIssue;
                        }

                        return dev;
                    }
            }
        }
    }
}
