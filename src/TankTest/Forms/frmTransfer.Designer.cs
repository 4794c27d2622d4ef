namespace TankTest.Forms
{
    partial class frmTransfer
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTransfer));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.btnTransfertDownload = new System.Windows.Forms.Button();
            this.progressBarSync = new System.Windows.Forms.ProgressBar();
            this.frmTransfer_Fill_Panel = new Infragistics.Win.Misc.UltraPanel();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.lbl_Status = new Infragistics.Win.Misc.UltraLabel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlChkCleanupAfterDownload = new System.Windows.Forms.Panel();
            this.chkCleanupAfterDownload = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.pnlConnection = new System.Windows.Forms.Panel();
            this.pnlBtnTransfer = new System.Windows.Forms.Panel();
            this.btnTransfertUpload = new System.Windows.Forms.Button();
            this.grpConnection = new TankTest.CustomControls.RadioGroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btn_USB = new System.Windows.Forms.RadioButton();
            this.btn_Custom = new System.Windows.Forms.RadioButton();
            this.txt_ImportIP = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.frmTransfer_Fill_Panel.ClientArea.SuspendLayout();
            this.frmTransfer_Fill_Panel.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.pnlChkCleanupAfterDownload.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkCleanupAfterDownload)).BeginInit();
            this.pnlConnection.SuspendLayout();
            this.pnlBtnTransfer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grpConnection)).BeginInit();
            this.grpConnection.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnTransfertDownload
            // 
            resources.ApplyResources(this.btnTransfertDownload, "btnTransfertDownload");
            this.btnTransfertDownload.ForeColor = System.Drawing.Color.FromArgb(0, 75, 133);
            this.btnTransfertDownload.Name = "btnTransfertDownload";
            this.btnTransfertDownload.UseVisualStyleBackColor = true;
            this.btnTransfertDownload.Click += new System.EventHandler(this.btnTransfertDownload_Click);
            // 
            // progressBarSync
            // 
            resources.ApplyResources(this.progressBarSync, "progressBarSync");
            this.progressBarSync.ForeColor = System.Drawing.Color.FromArgb(229, 119, 38);
            this.progressBarSync.Name = "progressBarSync";
            // 
            // frmTransfer_Fill_Panel
            // 
            this.frmTransfer_Fill_Panel.ClientArea.Controls.Add(this.pnlBottom);
            this.frmTransfer_Fill_Panel.ClientArea.Controls.Add(this.pnlMain);
            this.frmTransfer_Fill_Panel.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.frmTransfer_Fill_Panel, "frmTransfer_Fill_Panel");
            this.frmTransfer_Fill_Panel.Name = "frmTransfer_Fill_Panel";
            // 
            // pnlBottom
            // 
            resources.ApplyResources(this.pnlBottom, "pnlBottom");
            this.pnlBottom.Controls.Add(this.lbl_Status);
            this.pnlBottom.Controls.Add(this.progressBarSync);
            this.pnlBottom.Name = "pnlBottom";
            // 
            // lbl_Status
            // 
            appearance1.FontData.SizeInPoints = ((float)(resources.GetObject("resource.SizeInPoints")));
            appearance1.ForeColor = System.Drawing.Color.FromArgb(0, 75, 133);
            resources.ApplyResources(appearance1, "appearance1");
            this.lbl_Status.Appearance = appearance1;
            resources.ApplyResources(this.lbl_Status, "lbl_Status");
            this.lbl_Status.InnerBorderPadding = new System.Drawing.Size(0, 2);
            this.lbl_Status.Name = "lbl_Status";
            this.lbl_Status.Padding = new System.Drawing.Size(12, 5);
            // 
            // pnlMain
            // 
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.Controls.Add(this.pnlChkCleanupAfterDownload);
            this.pnlMain.Controls.Add(this.pnlConnection);
            this.pnlMain.Name = "pnlMain";
            // 
            // pnlChkCleanupAfterDownload
            // 
            resources.ApplyResources(this.pnlChkCleanupAfterDownload, "pnlChkCleanupAfterDownload");
            this.pnlChkCleanupAfterDownload.Controls.Add(this.chkCleanupAfterDownload);
            this.pnlChkCleanupAfterDownload.Name = "pnlChkCleanupAfterDownload";
            // 
            // chkCleanupAfterDownload
            // 
            appearance2.ForeColor = System.Drawing.Color.FromArgb(0, 75, 133);
            resources.ApplyResources(appearance2, "appearance2");
            this.chkCleanupAfterDownload.Appearance = appearance2;
            resources.ApplyResources(this.chkCleanupAfterDownload, "chkCleanupAfterDownload");
            this.chkCleanupAfterDownload.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.chkCleanupAfterDownload.Name = "chkCleanupAfterDownload";
            // 
            // pnlConnection
            // 
            resources.ApplyResources(this.pnlConnection, "pnlConnection");
            this.pnlConnection.Controls.Add(this.pnlBtnTransfer);
            this.pnlConnection.Controls.Add(this.grpConnection);
            this.pnlConnection.Name = "pnlConnection";
            // 
            // pnlBtnTransfer
            // 
            resources.ApplyResources(this.pnlBtnTransfer, "pnlBtnTransfer");
            this.pnlBtnTransfer.Controls.Add(this.btnTransfertDownload);
            this.pnlBtnTransfer.Controls.Add(this.btnTransfertUpload);
            this.pnlBtnTransfer.Name = "pnlBtnTransfer";
            // 
            // btnTransfertUpload
            // 
            resources.ApplyResources(this.btnTransfertUpload, "btnTransfertUpload");
            this.btnTransfertUpload.ForeColor = System.Drawing.Color.FromArgb(0, 75, 133);
            this.btnTransfertUpload.Name = "btnTransfertUpload";
            this.btnTransfertUpload.UseVisualStyleBackColor = true;
            this.btnTransfertUpload.Click += new System.EventHandler(this.btnTransfertUpload_Click);
            // 
            // grpConnection
            // 
            this.grpConnection.Controls.Add(this.label1);
            this.grpConnection.Controls.Add(this.btn_USB);
            this.grpConnection.Controls.Add(this.btn_Custom);
            this.grpConnection.Controls.Add(this.txt_ImportIP);
            appearance3.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
            this.grpConnection.HeaderAppearance = appearance3;
            resources.ApplyResources(this.grpConnection, "grpConnection");
            this.grpConnection.Name = "grpConnection";
            this.grpConnection.Selected = 0;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(0, 75, 133);
            this.label1.Name = "label1";
            // 
            // btn_USB
            // 
            resources.ApplyResources(this.btn_USB, "btn_USB");
            this.btn_USB.Checked = true;
            this.btn_USB.ForeColor = System.Drawing.Color.FromArgb(0, 75, 133);
            this.btn_USB.Name = "btn_USB";
            this.btn_USB.TabStop = true;
            this.btn_USB.Tag = "0";
            this.btn_USB.UseVisualStyleBackColor = true;
            // 
            // btn_Custom
            // 
            resources.ApplyResources(this.btn_Custom, "btn_Custom");
            this.btn_Custom.ForeColor = System.Drawing.Color.FromArgb(0, 75, 133);
            this.btn_Custom.Name = "btn_Custom";
            this.btn_Custom.Tag = "1";
            this.btn_Custom.UseVisualStyleBackColor = true;
            // 
            // txt_ImportIP
            // 
            this.txt_ImportIP.ForeColor = System.Drawing.Color.FromArgb(0, 75, 133);
            resources.ApplyResources(this.txt_ImportIP, "txt_ImportIP");
            this.txt_ImportIP.Name = "txt_ImportIP";
            // 
            // frmTransfer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.frmTransfer_Fill_Panel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTransfer";
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmTransfer_FormClosed);
            this.frmTransfer_Fill_Panel.ClientArea.ResumeLayout(false);
            this.frmTransfer_Fill_Panel.ClientArea.PerformLayout();
            this.frmTransfer_Fill_Panel.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.pnlChkCleanupAfterDownload.ResumeLayout(false);
            this.pnlChkCleanupAfterDownload.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkCleanupAfterDownload)).EndInit();
            this.pnlConnection.ResumeLayout(false);
            this.pnlConnection.PerformLayout();
            this.pnlBtnTransfer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grpConnection)).EndInit();
            this.grpConnection.ResumeLayout(false);
            this.grpConnection.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.RadioButton btn_USB;
        private System.Windows.Forms.Button btnTransfertDownload;
        private System.Windows.Forms.TextBox txt_ImportIP;
        private System.Windows.Forms.RadioButton btn_Custom;
        private System.Windows.Forms.ProgressBar progressBarSync;
        private Infragistics.Win.Misc.UltraPanel frmTransfer_Fill_Panel;
        private System.Windows.Forms.Button btnTransfertUpload;
        private TankTest.CustomControls.RadioGroupBox grpConnection;
        private System.Windows.Forms.Label label1;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkCleanupAfterDownload;
        private Infragistics.Win.Misc.UltraLabel lbl_Status;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlChkCleanupAfterDownload;
        private System.Windows.Forms.Panel pnlConnection;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Panel pnlBtnTransfer;
    }
}
