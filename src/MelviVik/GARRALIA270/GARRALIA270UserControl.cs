/*
 * Hosts the device-update panel: a choice between the fixed USB address and a custom address, a
 * progress bar, a status label and an inner panel holding an OnlineMode or OfflineMode control.
 * The constructor takes the address from its argument, else from the stored device connection
 * file, else the USB default. It then checks btn_Online, which builds the OnlineMode child. That
 * child reports through delegates wired to UpdateStatus, UpdateProgressBar and SetupProgressBar,
 * which marshal onto the UI thread, and UpdateStatus also forwards each status to
 * p_DelegateUpdateStatus. ValidateIPAddress fills the public ipAddress field, and Ctrl+T runs a
 * timed FTP download loop.
 */
namespace MelviVik.GARRALIA270
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Management;
    using System.Windows.Forms;
    using Infragistics.Win;
    using GARRALIA.SharedClasses;
    using WeldeTor.Synchronisation;
    using WeldeTor.Synchronisation.Base;
    using MelviVik;
    using MelviVik.Activation;
    using MelviVik.Business;
    using MelviVik.GARRALIA270.Synchronisation;
    using MelviVik.License;
    using MelviVik.XML;
    using SingletonLogger.Logger;
    using Starksoft.Net.Ftp;

    public class GARRALIA270UserControl : UserControl
    {
        /// <summary>
        /// Address used in USB mode; it is also the text box default and the fallback when no
        /// address is stored.
        /// </summary>
        const string USB_IP = "192.168.200.1";
        /// <summary>
        /// Replaced on each TestFTPTransfer call, so Cancel acts on whichever connection was made
        /// last.
        /// </summary>
        private FtpConnection ftp;
        /// <summary>
        /// Empty until ValidateIPAddress succeeds, and left empty after a failed validation.
        /// </summary>
        public string ipAddress;
        public GARRALIA270DeviceInfo m_deviceInfo;
        /// <summary>
        /// Receives every status passed to UpdateStatus. It starts as LocalUpdateHandler, which
        /// does nothing, and must not be null because UpdateStatus calls it without a check.
        /// </summary>
        private DelegateUpdateStatus m_DelegateUpdateStatus;

        private IContainer components = null;
        private RadioButton btn_Custom;
        private RadioButton btn_USB;
        private ProgressBar progressBar;
        private TextBox txtIPAddress;
        private GroupBox groupBox1;
        private Panel panel1;
        private RadioButton btn_Offline;
        private RadioButton btn_Online;
        public Infragistics.Win.Misc.UltraLabel lbl_UpdateStatus;

        private delegate void SetupProgressBarCallback(int min, int max, int value);
        private delegate void UpdateProgressBarCallback(int value);
        private delegate void UpdateStatusCallback(object status);

        /// <summary>
        /// Starts with no address and no device info, so the address comes from the connectivity
        /// file or the USB default.
        /// </summary>
        public GARRALIA270UserControl()
            : this("", null)
        {
        }

        private string m_MyDocFolder = BusinessLogic.GetAllUsersPublicFolder();

        public GARRALIA270UserControl(string _ip, GARRALIA270DeviceInfo _deviceInfo)
        {
            m_deviceInfo = _deviceInfo;

            // Must run first, because every control used below is created here.
            InitializeComponent();




            ftp = new FtpConnection(new DelegateUpdateProgressBar(UpdateProgressBar), new DelegateSetupProgressBar(SetupProgressBar));

            m_DelegateUpdateStatus = new DelegateUpdateStatus(LocalUpdateHandler);


            // This has to follow InitializeComponent and the delegate setup. Changing Checked from
            // false raises btn_Online_CheckedChanged, which builds the OnlineMode child in panel1
            // with this control as its host.
            btn_Online.Checked = true;

            if (_ip != "")
            {
                txtIPAddress.Text = _ip;
                // An argument equal to USB_IP selects USB mode with the box locked; any other
                // non-empty address selects custom mode.
                if (_ip == GARRALIA270UserControl.USB_IP) // USB
                {
                    btn_USB.Checked = true;
                    txtIPAddress.Enabled = false;
                }
                else // Custom
                {
                    btn_USB.Checked = false;
                    txtIPAddress.Enabled = true;
                }
            }
            else
            {
                btn_USB.Checked = true;
                txtIPAddress.Enabled = false;

                // check if ip address is specified in the connectivity file..
                try
                {
                    XMLDeviceConnection xmlDC = new XMLDeviceConnection();
                    string ipFromFile = string.Empty;
                    // A false return leaves the USB default in the text box.
                    if (xmlDC.LoadGARRALIA270IP(ref ipFromFile))
                    {
                        txtIPAddress.Text = ipFromFile;
                        // A stored custom address selects custom mode, as an address passed in does.
                        if (ipFromFile != USB_IP)
                        {
                            btn_USB.Checked = false;
                            txtIPAddress.Enabled = true;
                        }
                    }
                    else
                    {
                        txtIPAddress.Text = USB_IP;
                    }
                }
                catch (Exception e)
                {
                    // A failure to read the file is logged and shown, and USB mode stays selected
                    // from the lines above.
                    Log.Instance.LogMsg("frmUpdate: Error loading default IP from device connectivity file: " + e.Message, Log.Level.ERR);
                    MessageBox.Show("Error loading default IP from device connectivity file.");
                }
            }
        }

        private void btnCheckForUpdates_Click(object sender, EventArgs e)
        {
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            // Abort runs only while the current connection reports itself connected; otherwise the
            // click does nothing.
            if (ftp.p_Connected)
            {
                ftp.Abort();
            }
        }

        private void btn_USB_CheckedChanged(object sender, EventArgs e)
        {
            // Checking Custom unchecks USB, because both sit in groupBox1, so this handler also
            // unlocks the box for custom mode.
            if (btn_USB.Checked)
            {
                txtIPAddress.Enabled = false;
            }
            else
            {
                txtIPAddress.Enabled = true;
            }
        }

        // testing purposes
        private void TestFTPTransfer(ref bool result)
        {
            // Downloads one fixed test file into a local ftpTestFile path on a fresh connection.
            // result takes the connection's success flag, or keeps the value passed in (false from
            // the loop) when an exception is caught.
            string myTestFile = "garralia270app.r728";
            string localDownloadPath = "ftpTestFile";

            string remotePathInRoot = "GARRALIA270Firmware/Issue4";

            try
            {
                ftp = new FtpConnection(new DelegateUpdateProgressBar(UpdateProgressBar), new DelegateSetupProgressBar(SetupProgressBar));

                ftp.SetupFTPParameters("ftp3.phpnet.org", "<FTP_USERNAME>", "<FTP_PASSWORD>");

                Log.Instance.LogMsg(String.Format("using timeout {0}ms", ftp.p_Timeout), Log.Level.DBG);
                Log.Instance.LogMsg(String.Format("downloading file {0} path {1}.", myTestFile, remotePathInRoot), Log.Level.DBG);
                ftp.DownloadFile(remotePathInRoot, localDownloadPath, myTestFile);
                Log.Instance.LogMsg(String.Format("download complete."), Log.Level.DBG);
                result = ftp.p_Success;
            }
            catch (Exception e)
            {
                UpdateStatus("Error during the FTP test process.");
                Log.Instance.LogMsg("Error during the FTP test process: " + e.Message, Log.Level.DBG);
            }
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            int maxCount = 10;
            // Ctrl+T runs ten timed test downloads and reports how many succeeded, with the
            // fastest and slowest successful times. Every key, Ctrl+T included, still goes on to
            // the base handler.
            if (keyData == (Keys.Control | Keys.T))
            {
                Log.Instance.LogMsg(String.Format("{0}.", "======================= FTP integrity test started ========================="), Log.Level.DBG);
                Log.Instance.LogMsg(String.Format("{0}.", "Using test firmware information, downloading files in loop.."), Log.Level.DBG);
                UpdateStatus("Using test firmware information, downloading files in loop..");

                int counter = 0;

                Stopwatch best = new Stopwatch();
                Stopwatch worst = new Stopwatch();

                for (int i = 1; i <= maxCount; i++)
                {
                    bool result = false;
                    Stopwatch sw = new Stopwatch();
                    UpdateStatus(String.Format("FTP download loop {0} of {1}..", i, maxCount));
                    sw.Start();
                    TestFTPTransfer(ref result);
                    sw.Stop();
                    Log.Instance.LogMsg(String.Format("loop{0} {1} in {2} seconds.", i, result, sw.ElapsedMilliseconds / 1000.0), Log.Level.DBG);
                    if (result == true)
                    {
                        counter++;
                        if (counter == 1)
                        {
                            // best and worst hold references to stopwatches that are already
                            // stopped, so their times stay fixed. For example, successful loops of
                            // 2.0s, 1.5s and 3.1s end with best at 1.5s and worst at 3.1s. With no
                            // successes, both stay as new stopwatches and report 0sec.
                            best = sw;
                            worst = sw;
                        }
                        if (sw.ElapsedMilliseconds < best.ElapsedMilliseconds)
                        {
                            best = sw;      // new best
                        }
                        if (sw.ElapsedMilliseconds > worst.ElapsedMilliseconds)
                        {
                            worst = sw;     // new worst
                        }
                    }
                }
                UpdateStatus(String.Format("{0} of {1} successful transfers (fastest {2}sec - slowest {3}sec).", counter, maxCount, best.ElapsedMilliseconds / 1000.0, worst.ElapsedMilliseconds / 1000.0));
                Log.Instance.LogMsg(String.Format("{0} of {1} successful transfers (fastest {2}sec - slowest {3}sec).", counter, maxCount, best.ElapsedMilliseconds / 1000.0, worst.ElapsedMilliseconds / 1000.0), Log.Level.DBG);
                // Opens the log once the summary has been written.
                Log.Instance.ViewLog();
            }
            return base.ProcessDialogKey(keyData);
        }

        #region some functions

        /// <summary>
        /// In USB mode, sets ipAddress to the USB address. Otherwise it uses the box text if that
        /// splits into four fields that each convert to a byte. On any failure it shows a warning,
        /// logs it and returns with ipAddress still empty.
        /// </summary>
        public void ValidateIPAddress()
        {
            ipAddress = string.Empty;
            if (btn_USB.Checked)
            {
                // The box is overwritten here, so a custom address typed earlier is lost.
                txtIPAddress.Text = USB_IP;
            }
            else
            {
                try
                {
                    string[] tmpSplitString = txtIPAddress.Text.Split('.');
                    if (tmpSplitString.Length == 4)
                    {
                        int counter = 1;
                        foreach (string part in tmpSplitString)
                        {
                            // Convert.ToByte throws a FormatException for non-numeric text and an
                            // OverflowException above 255, so a field of 255 is accepted.
                            byte tmpField = Convert.ToByte(part);
                            if (tmpField > 255)
                            {
                                throw new Exception(String.Format("IP address field {0} may not exceed 255.", counter));
                            }
                            ++counter;
                        }
                    }
                    else
                    {
                        throw new Exception("No valid 4 fields seperated by a point");
                    }
                }
                catch (FormatException fe)
                {
                    MessageBox.Show("No correct IP address:" + fe.Message, "Parse error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Log.Instance.LogMsg("No correct IP address: " + fe.Message, Log.Level.ERR);
                    return;
                }
                catch (Exception e)
                {
                    MessageBox.Show("No correct IP address: " + e.Message, "Parse error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Log.Instance.LogMsg("No correct IP address: " + e.Message, Log.Level.ERR);
                    return;
                }
            }
            ipAddress = txtIPAddress.Text;
        }
        #endregion

        #region UpdateDelegates
        public void sshCp_OnTransferStart(string src, string dst, int transferredBytes, int totalBytes, string message)
        {
            // The start event uses the bytes already transferred as the minimum, so a transfer
            // starting at 0 of 1000 bytes gets a range of 0 to 1000.
            SetupProgressBar(transferredBytes, totalBytes, transferredBytes);
        }

        public void sshCp_OnTransferProgress(string src, string dst, int transferredBytes, int totalBytes, string message)
        {
            UpdateProgressBar(transferredBytes);
        }

        public void sshCp_OnTransferEnd(string src, string dst, int transferredBytes, int totalBytes, string message)
        {
            UpdateProgressBar(transferredBytes);
        }

        /// <summary>
        /// Invoke is synchronous, so a worker thread waits until the UI thread has applied the
        /// change. value must lie between min and max, or the ProgressBar throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public void SetupProgressBar(int min, int max, int value)
        {
            // InvokeRequired required compares the thread ID of the
            // calling thread to the thread ID of the creating thread.
            // If these threads are different, it returns true.
            if (this.progressBar.InvokeRequired)
            {
                SetupProgressBarCallback d = new SetupProgressBarCallback(SetupProgressBar);
                this.Invoke(d, new object[] { min, max, value });
            }
            else
            {
                progressBar.Maximum = max;
                progressBar.Minimum = min;
                progressBar.Value = value;
            }
        }

        public void UpdateProgressBar(int value)
        {
            if (this.progressBar.InvokeRequired)
            {
                UpdateProgressBarCallback d = new UpdateProgressBarCallback(UpdateProgressBar);
                this.Invoke(d, new object[] { value });
            }
            else
            {
                // Throws ArgumentOutOfRangeException if value lies outside the range last set by
                // SetupProgressBar.
                progressBar.Value = value;
            }
        }

        public void LocalUpdateHandler(object status)
        {
        }

        /// <summary>
        /// On the UI thread, a string status replaces the label text. Any other object leaves the
        /// label unchanged and passes null on to p_DelegateUpdateStatus.
        /// </summary>
        public void UpdateStatus(object status)
        {
            if (this.lbl_UpdateStatus.InvokeRequired)
            {
                UpdateStatusCallback d = new UpdateStatusCallback(UpdateStatus);
                this.Invoke(d, new object[] { status });
                // Returning here stops the worker thread from touching the label itself, since the
                // invoked call has already done so.
                return;
            }

            string tmpStatus = status as string;
            if (tmpStatus != null)
            {
                lbl_UpdateStatus.Text = tmpStatus;
                lbl_UpdateStatus.Invalidate();
            }

            p_DelegateUpdateStatus(tmpStatus);
        }

        #endregion

        #region FormLevelComponents

        /// <summary>
        /// Exposes the inner panel that holds the current online or offline mode control.
        /// </summary>
        public Panel UpdatePanel
        {
            get { return panel1; }
        }

        public DelegateUpdateStatus p_DelegateUpdateStatus
        {
            get
            {
                return m_DelegateUpdateStatus;
            }
            set
            {
                m_DelegateUpdateStatus = value;
            }
        }

        /// <summary>
        /// Raised on both checking and unchecking btn_Online, since checking btn_Offline unchecks
        /// it, so the panel is rebuilt for whichever mode is now selected.
        /// </summary>
        private void btn_Online_CheckedChanged(object sender, EventArgs e)
        {
            switch_Online_Offline_Mode();
        }

        /// <summary>
        /// Clears panel1 and adds a new mode control on each call, wiring the child's status and
        /// progress delegates back to this control's marshalling methods.
        /// </summary>
        private void switch_Online_Offline_Mode()
        {
            if (btn_Online.Checked)
            {
                panel1.Controls.Clear();
                OnlineMode onlineMode = new OnlineMode(this);
                onlineMode.p_DelegateUpdateStatus += new DelegateUpdateStatus(UpdateStatus);
                onlineMode.p_DelegateUpdateProgressBar += new DelegateUpdateProgressBar(UpdateProgressBar);
                onlineMode.p_DelegateSetupProgressBar += new DelegateSetupProgressBar(SetupProgressBar);
                panel1.Controls.Add(onlineMode);
            }
            else
            {
                panel1.Controls.Clear();
                OfflineMode offlineMode = new OfflineMode(this);
                offlineMode.p_DelegateUpdateStatus += new DelegateUpdateStatus(UpdateStatus);
                offlineMode.p_DelegateUpdateProgressBar += new DelegateUpdateProgressBar(UpdateProgressBar);
                offlineMode.p_DelegateSetupProgressBar += new DelegateSetupProgressBar(SetupProgressBar);
                panel1.Controls.Add(offlineMode);
            }
        }

        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btn_Online and btn_Offline are hidden, so the mode changes only from code. btn_Custom
        /// has no handler of its own and acts only through btn_USB's CheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.btn_Custom = new System.Windows.Forms.RadioButton();
            this.btn_USB = new System.Windows.Forms.RadioButton();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.txtIPAddress = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lbl_UpdateStatus = new Infragistics.Win.Misc.UltraLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btn_Offline = new System.Windows.Forms.RadioButton();
            this.btn_Online = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_Custom
            // 
            this.btn_Custom.AutoSize = true;
            this.btn_Custom.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btn_Custom.Location = new System.Drawing.Point(95, 32);
            this.btn_Custom.Name = "btn_Custom";
            this.btn_Custom.Size = new System.Drawing.Size(60, 17);
            this.btn_Custom.TabIndex = 15;
            this.btn_Custom.Text = "Custom";
            this.btn_Custom.UseVisualStyleBackColor = true;
            // 
            // btn_USB
            // 
            this.btn_USB.AutoSize = true;
            this.btn_USB.Checked = true;
            this.btn_USB.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btn_USB.Location = new System.Drawing.Point(27, 32);
            this.btn_USB.Name = "btn_USB";
            this.btn_USB.Size = new System.Drawing.Size(47, 17);
            this.btn_USB.TabIndex = 14;
            this.btn_USB.TabStop = true;
            this.btn_USB.Text = "USB";
            this.btn_USB.UseVisualStyleBackColor = true;
            this.btn_USB.CheckedChanged += new System.EventHandler(this.btn_USB_CheckedChanged);
            // 
            // progressBar
            // 
            this.progressBar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.progressBar.Location = new System.Drawing.Point(27, 52);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(255, 16);
            this.progressBar.TabIndex = 11;
            // 
            // txtIPAddress
            // 
            this.txtIPAddress.Location = new System.Drawing.Point(161, 29);
            this.txtIPAddress.Name = "txtIPAddress";
            this.txtIPAddress.Size = new System.Drawing.Size(94, 20);
            this.txtIPAddress.TabIndex = 9;
            this.txtIPAddress.Text = USB_IP;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.lbl_UpdateStatus);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.btn_Custom);
            this.groupBox1.Controls.Add(this.btn_USB);
            this.groupBox1.Controls.Add(this.progressBar);
            this.groupBox1.Controls.Add(this.txtIPAddress);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(312, 201);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            // 
            // lbl_UpdateStatus
            // 
            this.lbl_UpdateStatus.Location = new System.Drawing.Point(27, 71);
            this.lbl_UpdateStatus.Name = "lbl_UpdateStatus";
            this.lbl_UpdateStatus.Size = new System.Drawing.Size(255, 41);
            this.lbl_UpdateStatus.TabIndex = 17;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panel1.Location = new System.Drawing.Point(6, 115);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(300, 80);
            this.panel1.TabIndex = 16;
            // 
            // btn_Offline
            // 
            this.btn_Offline.AutoSize = true;
            this.btn_Offline.Location = new System.Drawing.Point(161, 14);
            this.btn_Offline.Name = "btn_Offline";
            this.btn_Offline.Size = new System.Drawing.Size(55, 17);
            this.btn_Offline.TabIndex = 18;
            this.btn_Offline.Text = "Offline";
            this.btn_Offline.UseVisualStyleBackColor = true;
            this.btn_Offline.Visible = false;
            // 
            // btn_Online
            // 
            this.btn_Online.AutoSize = true;
            this.btn_Online.Location = new System.Drawing.Point(70, 14);
            this.btn_Online.Name = "btn_Online";
            this.btn_Online.Size = new System.Drawing.Size(55, 17);
            this.btn_Online.TabIndex = 17;
            this.btn_Online.Text = "Online";
            this.btn_Online.UseVisualStyleBackColor = true;
            this.btn_Online.Visible = false;
            this.btn_Online.CheckedChanged += new System.EventHandler(this.btn_Online_CheckedChanged);
            // 
            // GARRALIA270UserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.btn_Offline);
            this.Controls.Add(this.btn_Online);
            this.Controls.Add(this.groupBox1);
            this.Name = "GARRALIA270UserControl";
            this.Size = new System.Drawing.Size(315, 321);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
