/*
 * Drives a dialog that pushes an update to a connected device. The user picks USB or a typed IP
 * address and presses the update button. The click handler then validates the address, detects the
 * device, configures the library's online mode and calls its update, all from the UI thread.
 * Status text and progress from the library come back through ProcessInfo and UpdateProgressBar,
 * which marshal onto the UI thread when called from another thread. The detected device type is
 * kept in m_CurrentDeviceType and read by both ValidateIpAddress and m_DatabaseName, so it carries
 * over between clicks.
 */
using GARRALIA.SharedClasses.Enums;
using System;
using System.Drawing;
using System.Windows.Forms;
using GARRALIA.SharedClasses.Helpers;
using System.Reflection;
using TankTest.CustomControls;
using TankTest.BAL.Translation;
using MelviVik.GARRALIADevice;
using MelviVik.GARRALIA270;
using TankTest.BAL;
using TankTest.Common;
using TankTest.License;
using MelviVik.GARRALIA270.Synchronisation;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinChart;
using Infragistics.Win.UltraWinToolbars;
using TankTest.BAL.SyncStructures2;
using System.Data;
using Infragistics.Win.UltraWinEditors;
using TankTest.Common.Enums;
using System.Linq;
using GARRALIA.SharedClasses;
using System.Xml;

namespace TankTest.Forms
{
    public partial class frmGARRALIA270Update : Form
    {
        /// <summary>
        /// Set by ValidateIpAddress to either a fixed USB address chosen by device type or the raw
        /// text of txt_ImportIP.
        /// </summary>
        private string m_RemoteIP;
        private bool m_result = false;
        private ModeEnum m_Mode;
        /// <summary>
        /// Cache behind OfflineUpdateImagesXml; null means the file has not been loaded yet.
        /// </summary>
        private XmlDocument m_OfflineUpdateImagesXml;
        /// <summary>
        /// Starts as None and changes only when detection finds one of the three accepted device
        /// types.
        /// </summary>
        private DeviceType m_CurrentDeviceType;
        /// <summary>
        /// Both events are created unsignalled in the constructor.
        /// </summary>
        private System.Threading.ManualResetEvent m_EventStopThread;
        private System.Threading.ManualResetEvent m_EventThreadStopped;
        public DelegateStatusBarText m_DelegateStatusBarText;
        public DelegateThreadFinished m_DelegateThreadFinished;
        public DelegateUpdateProgressBar m_DelegateUpdateProgressBar;
        public DelegateSetupProgressBar m_DelegateSetupProgressBar;
        public DelegateProcessInfo m_DelegateProcessInfo;
        private Properties.TankTestReporter tankTestReporter1;
        private ZalnoVio.UIControls.GARRALIA2xxDriverCheckPanel garraLia2xxDriverCheckPanel1;

        /// <summary>
        /// InitializeComponent must run first, because the two init helpers bind to and add into
        /// controls that it creates.
        /// </summary>
        public frmGARRALIA270Update(ModeEnum mode)
        {
            InitializeComponent();
            InitTankTestReporter();
            AddDriverCheckPanel();

            m_Mode = mode;
            Office2010ColorTable.ColorScheme = Office2010ColorScheme.Silver;

            // These delegates point at the form's helpers, which marshal to the UI thread, so any
            // holder can call them from a worker thread.
            m_DelegateSetupProgressBar = SetupProgressBar;
            m_DelegateUpdateProgressBar = UpdateProgressBar;
            m_DelegateThreadFinished = ThreadFinished;
            m_DelegateProcessInfo = ProcessInfo;

            m_EventStopThread = new System.Threading.ManualResetEvent(false);
            m_EventThreadStopped = new System.Threading.ManualResetEvent(false);
            lbl_Status.Text = "";

            m_CurrentDeviceType = DeviceType.None;
        }

        /// <summary>
        /// Fills a local TankTestReporter with fixed values, while the controls below bind to
        /// TankTestReporter.Default rather than to this instance.
        /// </summary>
        private void InitTankTestReporter()
        {
            tankTestReporter1 = new Properties.TankTestReporter();

            this.tankTestReporter1.App_Environment = GARRALIA.SharedClasses.Enums.Environment.Live;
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

            // OnPropertyChanged writes each radio or text change straight into
            // TankTestReporter.Default, and its TransfertIP value fills txt_ImportIP when the form
            // opens.
            this.radioGroupBox1.DataBindings.Add(new System.Windows.Forms.Binding("Selected", Properties.TankTestReporter.Default, "TransfertMode", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txt_ImportIP.DataBindings.Add(new System.Windows.Forms.Binding("Text", Properties.TankTestReporter.Default, "TransfertIP", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
        }

        /// <summary>
        /// Adding the panel gives the order pnlMain, pnlBottom, this panel; moving it to index 1
        /// makes it pnlMain, this panel, pnlBottom. WinForms docks from the highest index down, so
        /// pnlBottom is placed first, then this top-docked panel, then pnlMain.
        /// </summary>
        private void AddDriverCheckPanel()
        {
            garraLia2xxDriverCheckPanel1 = new ZalnoVio.UIControls.GARRALIA2xxDriverCheckPanel();
            this.garraLia2xxDriverCheckPanel1.BackColor = System.Drawing.Color.White;
            this.garraLia2xxDriverCheckPanel1.CustomIpAddress = null;
            this.garraLia2xxDriverCheckPanel1.Name = "garraLia2xxDriverCheckPanel1";
            // Starts in USB mode with no custom address, which matches btn_USB being checked in
            // the designer.
            this.garraLia2xxDriverCheckPanel1.usbMode = true;
            this.garraLia2xxDriverCheckPanel1.Dock = DockStyle.Top;
            this.frmTransfer_Fill_Panel.ClientArea.Controls.Add(this.garraLia2xxDriverCheckPanel1);
            this.frmTransfer_Fill_Panel.ClientArea.Controls.SetChildIndex(this.garraLia2xxDriverCheckPanel1, 1);
        }

        private void frmGARRALIA270Update_FormClosed(Object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// On the USB path it always returns true. On the custom path it returns false only after
        /// showing an error and refocusing the text box.
        /// </summary>
        private bool ValidateIpAddress()
        {
            //-- We require a valid IP address to perform the database update

            bool result = true;

            // The USB address depends on the device type found by an earlier detection. Before any
            // detection the type is None, which selects 192.168.200.1.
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
                //Get Ip address
                m_RemoteIP = txt_ImportIP.Text;
                // Only the part count and each part's value are checked. Empty text splits into
                // one part and fails the length test, and "10.0.0" has three parts and fails it
                // too.
                string[] octets = txt_ImportIP.Text.Split('.');
                if (octets.Length == 4)
                {
                    foreach (string octet in octets)
                    {
                        if (Convert.ToByte(octet) >= 255)
                        {
                            MessageBox.Show(TankTest.BAL.Translation.Labels.Transfer_IP_Address_Format_Higher, TankTest.BAL.Translation.Labels.Transfer_Invalid_IP_Address, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            txt_ImportIP.Select();
                            result = false;
                            break;
                        }
                    }
                }
                else
                {
                    MessageBox.Show(TankTest.BAL.Translation.Labels.Transfer_IP_Address_Format_Incorrect, TankTest.BAL.Translation.Labels.Transfer_Invalid_IP_Address, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txt_ImportIP.Select();
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Takes object so it can serve as the library's status delegate, and it ignores values
        /// that are not strings. Invoke blocks the calling thread until the UI thread has set the
        /// text.
        /// </summary>
        public void ProcessInfo(Object s)
        {
            if (s is string)
            {
                string info = (string)s;
                if (this.lbl_Status.InvokeRequired)
                {
                    this.lbl_Status.Invoke((MethodInvoker)delegate
                    {
                        lbl_Status.Text = info;
                    });
                }
                else
                {
                    this.lbl_Status.Text = info;
                }
            }
        }

        /// <summary>
        /// Calls itself again through Invoke, so the assignments always run on the UI thread.
        /// Minimum and Maximum are set before Value so that Value is checked against the new range;
        /// ProgressBar throws if Value falls outside it.
        /// </summary>
        private void SetupProgressBar(int min, int max, int value)
        {
            if (this.progressBarSync.InvokeRequired)
            {
                this.progressBarSync.Invoke((System.Windows.Forms.MethodInvoker)delegate
                {
                    SetupProgressBar(min, max, value);
                });
            }
            else
            {
                this.progressBarSync.Minimum = min;
                this.progressBarSync.Maximum = max;
                this.progressBarSync.Value = value;
            }
        }

        /// <summary>
        /// Negative values are ignored. Any value above Maximum still makes ProgressBar throw.
        /// </summary>
        private void UpdateProgressBar(int value)
        {
            if (value >= 0)
            {
                if (this.progressBarSync.InvokeRequired)
                {
                    this.progressBarSync.Invoke((System.Windows.Forms.MethodInvoker)delegate
                    {
                        this.progressBarSync.Value = value;
                    });
                }
                else
                {
                    this.progressBarSync.Value = value;
                }
            }
        }

        /// <summary>
        /// Uses the same marshalling as ProcessInfo, but takes a string directly.
        /// </summary>
        private void StatusBarText(string s)
        {
            if (this.lbl_Status.InvokeRequired)
            {
                this.lbl_Status.Invoke((System.Windows.Forms.MethodInvoker)delegate
                {
                    this.lbl_Status.Text = s;
                });
            }
            else
            {
                this.lbl_Status.Text = s;
            }
        }

        /// <summary>
        /// When p_result is false it shows the current status text as the message. It then closes
        /// with DialogResult.OK whether or not the work succeeded.
        /// </summary>
        private void ThreadFinished()
        {
            if (!p_result)
            {
                MessageBox.Show(lbl_Status.Text);
            }

            //-- Close this form
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Ctrl+C only changes the status text here, and the key then goes on to normal dialog
        /// handling.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.C))
            {
                lbl_Status.Text = "Stopping synchronisation thread";
            }

            return base.ProcessDialogKey(keyData);
        }

        public bool p_result
        {
            get { return m_result; }
            set { m_result = value; }
        }


        public ModeEnum Mode
        {
            get { return m_Mode; }
            set { m_Mode = value; }
        }

        /// <summary>
        /// Chooses the database file whose version the update checks: one shared name for 275 and
        /// 285, a separate name for 340, and an empty string for any other type, including None. It
        /// is read only after detection has set the type.
        /// </summary>
        private string m_DatabaseName => (m_CurrentDeviceType == DeviceType.GARRALIA275 || m_CurrentDeviceType == DeviceType.GARRALIA285) ? Settings.DeviceDatabaseName : m_CurrentDeviceType == DeviceType.GARRALIA340 ? Settings.GARRALIA340DeviceDatabaseName : string.Empty;

        /// <summary>
        /// Controls are disabled first and re-enabled in finally. Every path, including failed
        /// validation, thrown exceptions and the return in catch, therefore restores them.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            try
            {

                EnableControls(false);

                if (ValidateIpAddress())
                {
                    // Call MelviVik library to detect the device
                    var garraLiaDeviceUserControl = new GARRALIADeviceUserControl(SoftwareCode.TankTestReporter, Properties.TankTestReporter.Default.App_Environment, General.GetAppVersion(Assembly.GetExecutingAssembly().GetName().Version));

                    // In custom mode the validated address is passed to detection; in USB mode
                    // detection runs without an address.
                    if (btn_USB.Checked == true)
                    {
                        garraLiaDeviceUserControl.TryDetectUSBDevice();
                    }
                    else
                    {
                        garraLiaDeviceUserControl.TryDetectUSBDevice(m_RemoteIP);
                    }

                    // Any other type, including a failed detection, throws here and is reported
                    // through ProcessInfo in the catch.
                    if (garraLiaDeviceUserControl.CurrentConnectedDevice.p_DeviceType == DeviceType.GARRALIA275 || garraLiaDeviceUserControl.CurrentConnectedDevice.p_DeviceType == DeviceType.GARRALIA285 || garraLiaDeviceUserControl.CurrentConnectedDevice.p_DeviceType == DeviceType.GARRALIA340)
                    {
                        m_CurrentDeviceType  = garraLiaDeviceUserControl.CurrentConnectedDevice.p_DeviceType;
                    }
                    else
                    {
                        throw (new Exception(Labels.NoDeviceDetected));
                    }

                    //Call UpdateDevice function from MelviVik library

                    OnlineMode onlineMode = garraLiaDeviceUserControl.Online;
                    onlineMode.Environment = Properties.TankTestReporter.Default.App_Environment;
                    onlineMode.DisableUsbOnReboot = false;
                    onlineMode.ShowMessageBoxes = false;
                    onlineMode.ForceUpdate = this.chkForceUpdate.Checked;
                    onlineMode.ForceUpdateDb = false;
                    // Example: a MinimumDatabaseVersion of 5 gives Range(0, 4), the versions below
                    // the minimum.
                    onlineMode.ForceUpdateDbIfVersionBetween = new Range(0, Settings.MinimumDatabaseVersion - 1);
                    onlineMode.FileNameOfDbToCheckVersionOf = this.m_DatabaseName;
                    onlineMode.UpdateDb = true;
                    onlineMode.ConfirmDbUpdate = true;
                    onlineMode.EnableUpdateImageFtpCaching = false;
                    // Status and progress from the library are routed to the form's UI-thread
                    // helpers.
                    onlineMode.p_DelegateUpdateStatus = new DelegateUpdateStatus(this.ProcessInfo); 
                    onlineMode.p_DelegateUpdateProgressBar = new MelviVik.GARRALIA270.Synchronisation.DelegateUpdateProgressBar(this.UpdateProgressBar);
                    onlineMode.p_LicenseSerialNo = LicenseLogic.p_Serial;

                    // If this conversion fails, it throws into the catch before UpdateDevice is
                    // called.
                    onlineMode.p_LicenseNo = Convert.ToInt64(LicenseLogic.p_UpdateLicenceNumber); 

                    onlineMode.CustomLicenseFilePath = Settings.LicenseFilePath;
                   
                    //Ignore licence error message popups
                    onlineMode.IgnoreInvalidLicense = true;

                    onlineMode.UpdateDevice(General.GetAppVersion(Assembly.GetExecutingAssembly().GetName().Version), garraLiaDeviceUserControl.CurrentConnectedDeviceFamily);
                }
            }
            catch (Exception ex)
            {
                ProcessInfo(ex.Message);
                return;
            }
            finally
            {
                // Runs after success, after failure and after the catch's return alike, so the bar
                // is left at 100.
                UpdateProgressBar(100);
                EnableControls(true);
            }
        }

        /// <summary>
        /// The first get reads the file from disk. Setting null makes the next get load it again.
        /// </summary>
        public XmlDocument OfflineUpdateImagesXml
        {
            get
            {
                if (m_OfflineUpdateImagesXml == null)
                {
                    m_OfflineUpdateImagesXml = GetOfflineUpdateImagesXml();
                }
                return m_OfflineUpdateImagesXml;
            }
            set
            {
                m_OfflineUpdateImagesXml = value;
            }
        }

        static string GetOfflineFirmwarePath()
        {
            // Resolved against the executable's folder, not the current working directory.
            return System.IO.Path.Combine(Application.StartupPath, @"Resources\Firmware\MK1");
        }

        /// <summary>
        /// With XmlResolver set to null, external DTDs and entities named in the file are not
        /// fetched. Load throws if the file is missing or malformed, and the getter then leaves its
        /// cache null.
        /// </summary>
        public static XmlDocument GetOfflineUpdateImagesXml()
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            string path = System.IO.Path.Combine(GetOfflineFirmwarePath(), "offlineDeviceUpdateRequest.xml");
            xmlDocument.Load(path);

            return xmlDocument;
        }

        /// <summary>
        /// Application.DoEvents lets the disabled controls and the cursor repaint before the update
        /// call takes over the UI thread.
        /// </summary>
        private void EnableControls(bool enable)
        {
            btnUpdate.Enabled = enable;
            radioGroupBox1.Enabled = enable;
            chkForceUpdate.Enabled = enable;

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

        public enum ModeEnum
        {
            Online = 0,
            OfflineAuto = 1,
        }
    }
}
