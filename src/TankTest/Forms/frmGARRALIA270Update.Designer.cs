namespace TankTest.Forms
{
    partial class frmGARRALIA270Update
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGARRALIA270Update));
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            this.progressBarSync = new System.Windows.Forms.ProgressBar();
            this.frmTransfer_Fill_Panel = new Infragistics.Win.Misc.UltraPanel();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.pnlChkForceUpdate = new System.Windows.Forms.Panel();
            this.chkForceUpdate = new Infragistics.Win.UltraWinEditors.UltraCheckEditor();
            this.pnlConnection = new System.Windows.Forms.Panel();
            this.radioGroupBox1 = new TankTest.CustomControls.RadioGroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btn_USB = new System.Windows.Forms.RadioButton();
            this.btn_Custom = new System.Windows.Forms.RadioButton();
            this.txt_ImportIP = new System.Windows.Forms.TextBox();
            this.pnlBtnUpdate = new System.Windows.Forms.Panel();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.lbl_Status = new Infragistics.Win.Misc.UltraLabel();
            this.frmTransfer_Fill_Panel.ClientArea.SuspendLayout();
            this.frmTransfer_Fill_Panel.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.pnlChkForceUpdate.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkForceUpdate)).BeginInit();
            this.pnlConnection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupBox1)).BeginInit();
            this.radioGroupBox1.SuspendLayout();
            this.pnlBtnUpdate.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // progressBarSync
            // 
            resources.ApplyResources(this.progressBarSync, "progressBarSync");
            this.progressBarSync.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(229)))), ((int)(((byte)(119)))), ((int)(((byte)(38)))));
            this.progressBarSync.Name = "progressBarSync";
            // 
            // frmTransfer_Fill_Panel
            // 
            // 
            // frmTransfer_Fill_Panel.ClientArea
            // 
            this.frmTransfer_Fill_Panel.ClientArea.Controls.Add(this.pnlMain);
            this.frmTransfer_Fill_Panel.ClientArea.Controls.Add(this.pnlBottom);
            resources.ApplyResources(this.frmTransfer_Fill_Panel, "frmTransfer_Fill_Panel");
            this.frmTransfer_Fill_Panel.Name = "frmTransfer_Fill_Panel";
            // 
            // pnlMain
            // 
            resources.ApplyResources(this.pnlMain, "pnlMain");
            this.pnlMain.Controls.Add(this.pnlChkForceUpdate);
            this.pnlMain.Controls.Add(this.pnlConnection);
            this.pnlMain.Name = "pnlMain";
            // 
            // pnlChkForceUpdate
            // 
            resources.ApplyResources(this.pnlChkForceUpdate, "pnlChkForceUpdate");
            this.pnlChkForceUpdate.Controls.Add(this.chkForceUpdate);
            this.pnlChkForceUpdate.Name = "pnlChkForceUpdate";
            // 
            // chkForceUpdate
            // 
            appearance1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(75)))), ((int)(((byte)(133)))));
            resources.ApplyResources(appearance1, "appearance1");
            this.chkForceUpdate.Appearance = appearance1;
            this.chkForceUpdate.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            resources.ApplyResources(this.chkForceUpdate, "chkForceUpdate");
            this.chkForceUpdate.Name = "chkForceUpdate";
            // 
            // pnlConnection
            // 
            resources.ApplyResources(this.pnlConnection, "pnlConnection");
            this.pnlConnection.Controls.Add(this.radioGroupBox1);
            this.pnlConnection.Controls.Add(this.pnlBtnUpdate);
            this.pnlConnection.Name = "pnlConnection";
            // 
            // radioGroupBox1
            // 
            this.radioGroupBox1.Controls.Add(this.label1);
            this.radioGroupBox1.Controls.Add(this.btn_USB);
            this.radioGroupBox1.Controls.Add(this.btn_Custom);
            this.radioGroupBox1.Controls.Add(this.txt_ImportIP);
            resources.ApplyResources(this.radioGroupBox1, "radioGroupBox1");
            appearance2.FontData.BoldAsString = resources.GetString("resource.BoldAsString");
            this.radioGroupBox1.HeaderAppearance = appearance2;
            this.radioGroupBox1.Name = "radioGroupBox1";
            this.radioGroupBox1.Selected = 0;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(75)))), ((int)(((byte)(133)))));
            this.label1.Name = "label1";
            // 
            // btn_USB
            // 
            resources.ApplyResources(this.btn_USB, "btn_USB");
            this.btn_USB.Checked = true;
            this.btn_USB.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(75)))), ((int)(((byte)(133)))));
            this.btn_USB.Name = "btn_USB";
            this.btn_USB.TabStop = true;
            this.btn_USB.Tag = "0";
            this.btn_USB.UseVisualStyleBackColor = true;
            // 
            // btn_Custom
            // 
            resources.ApplyResources(this.btn_Custom, "btn_Custom");
            this.btn_Custom.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(75)))), ((int)(((byte)(133)))));
            this.btn_Custom.Name = "btn_Custom";
            this.btn_Custom.Tag = "1";
            this.btn_Custom.UseVisualStyleBackColor = true;
            // 
            // txt_ImportIP
            // 
            this.txt_ImportIP.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(75)))), ((int)(((byte)(133)))));
            resources.ApplyResources(this.txt_ImportIP, "txt_ImportIP");
            this.txt_ImportIP.Name = "txt_ImportIP";
            // 
            // pnlBtnUpdate
            // 
            resources.ApplyResources(this.pnlBtnUpdate, "pnlBtnUpdate");
            this.pnlBtnUpdate.Controls.Add(this.btnUpdate);
            this.pnlBtnUpdate.Name = "pnlBtnUpdate";
            // 
            // btnUpdate
            // 
            resources.ApplyResources(this.btnUpdate, "btnUpdate");
            this.btnUpdate.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(75)))), ((int)(((byte)(133)))));
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.lbl_Status);
            this.pnlBottom.Controls.Add(this.progressBarSync);
            resources.ApplyResources(this.pnlBottom, "pnlBottom");
            this.pnlBottom.Name = "pnlBottom";
            // 
            // lbl_Status
            // 
            appearance3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(75)))), ((int)(((byte)(133)))));
            resources.ApplyResources(appearance3, "appearance3");
            this.lbl_Status.Appearance = appearance3;
            resources.ApplyResources(this.lbl_Status, "lbl_Status");
            this.lbl_Status.Name = "lbl_Status";
            this.lbl_Status.Padding = new System.Drawing.Size(15, 1);
            // 
            // frmGARRALIA270Update
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.frmTransfer_Fill_Panel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmGARRALIA270Update";
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmGARRALIA270Update_FormClosed);
            this.frmTransfer_Fill_Panel.ClientArea.ResumeLayout(false);
            this.frmTransfer_Fill_Panel.ClientArea.PerformLayout();
            this.frmTransfer_Fill_Panel.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.pnlMain.PerformLayout();
            this.pnlChkForceUpdate.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkForceUpdate)).EndInit();
            this.pnlConnection.ResumeLayout(false);
            this.pnlConnection.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radioGroupBox1)).EndInit();
            this.radioGroupBox1.ResumeLayout(false);
            this.radioGroupBox1.PerformLayout();
            this.pnlBtnUpdate.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.RadioButton btn_USB;
        private System.Windows.Forms.TextBox txt_ImportIP;
        private System.Windows.Forms.RadioButton btn_Custom;
        private System.Windows.Forms.ProgressBar progressBarSync;
        private Infragistics.Win.Misc.UltraPanel frmTransfer_Fill_Panel;
        private System.Windows.Forms.Button btnUpdate;
        private TankTest.CustomControls.RadioGroupBox radioGroupBox1;
        private System.Windows.Forms.Label label1;
        private Infragistics.Win.Misc.UltraLabel lbl_Status;
        private Infragistics.Win.UltraWinEditors.UltraCheckEditor chkForceUpdate;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.Panel pnlChkForceUpdate;
        private System.Windows.Forms.Panel pnlConnection;
        private System.Windows.Forms.Panel pnlBtnUpdate;
    }
}
