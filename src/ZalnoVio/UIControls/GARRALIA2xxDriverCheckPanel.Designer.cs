namespace ZalnoVio.UIControls
{
    partial class GARRALIA2xxDriverCheckPanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( GARRALIA2xxDriverCheckPanel ) );
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            this.pnlGARRALIA2xxDriverTestFixed = new System.Windows.Forms.Panel();
            this.pnlGARRALIA2xxDriverTest = new Infragistics.Win.Misc.UltraPanel();
            this.lblGARRALIA2xxDriverTestStatus = new System.Windows.Forms.Label();
            this.pnlImgGARRALIA2xxDriverTestBusy = new System.Windows.Forms.Panel();
            this.imgGARRALIA2xxDriverTestBusy = new System.Windows.Forms.PictureBox();
            this.pnlImgGARRALIA2xxDriverTestRetry = new System.Windows.Forms.Panel();
            this.imgGARRALIA2xxDriverTestRetry = new System.Windows.Forms.PictureBox();
            this.pnlGARRALIA2xxDriverInstall = new Infragistics.Win.Misc.UltraPanel();
            this.lnkGARRALIA2xxDriverInstall = new System.Windows.Forms.LinkLabel();
            this.pnlGARRALIA2xxDriverTestFixed.SuspendLayout();
            this.pnlGARRALIA2xxDriverTest.ClientArea.SuspendLayout();
            this.pnlGARRALIA2xxDriverTest.SuspendLayout();
            this.pnlImgGARRALIA2xxDriverTestBusy.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.imgGARRALIA2xxDriverTestBusy ) ).BeginInit();
            this.pnlImgGARRALIA2xxDriverTestRetry.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.imgGARRALIA2xxDriverTestRetry ) ).BeginInit();
            this.pnlGARRALIA2xxDriverInstall.ClientArea.SuspendLayout();
            this.pnlGARRALIA2xxDriverInstall.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlGARRALIA2xxDriverTestFixed
            // 
            resources.ApplyResources( this.pnlGARRALIA2xxDriverTestFixed, "pnlGARRALIA2xxDriverTestFixed" );
            this.pnlGARRALIA2xxDriverTestFixed.Controls.Add( this.pnlGARRALIA2xxDriverTest );
            this.pnlGARRALIA2xxDriverTestFixed.Controls.Add( this.pnlGARRALIA2xxDriverInstall );
            this.pnlGARRALIA2xxDriverTestFixed.Name = "pnlGARRALIA2xxDriverTestFixed";
            // 
            // pnlGARRALIA2xxDriverTest
            // 
            appearance2.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 222 ) ) ) ), ( (int)( ( (byte)( 222 ) ) ) ), ( (int)( ( (byte)( 222 ) ) ) ) );
            appearance2.BackColor2 = System.Drawing.Color.White;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            resources.ApplyResources( appearance2.FontData, "appearance2.FontData" );
            resources.ApplyResources( appearance2, "appearance2" );
            appearance2.ForceApplyResources = "FontData|";
            this.pnlGARRALIA2xxDriverTest.Appearance = appearance2;
            resources.ApplyResources( this.pnlGARRALIA2xxDriverTest, "pnlGARRALIA2xxDriverTest" );
            // 
            // pnlGARRALIA2xxDriverTest.ClientArea
            // 
            this.pnlGARRALIA2xxDriverTest.ClientArea.Controls.Add( this.lblGARRALIA2xxDriverTestStatus );
            this.pnlGARRALIA2xxDriverTest.ClientArea.Controls.Add( this.pnlImgGARRALIA2xxDriverTestBusy );
            this.pnlGARRALIA2xxDriverTest.ClientArea.Controls.Add( this.pnlImgGARRALIA2xxDriverTestRetry );
            this.pnlGARRALIA2xxDriverTest.Name = "pnlGARRALIA2xxDriverTest";
            // 
            // lblGARRALIA2xxDriverTestStatus
            // 
            this.lblGARRALIA2xxDriverTestStatus.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources( this.lblGARRALIA2xxDriverTestStatus, "lblGARRALIA2xxDriverTestStatus" );
            this.lblGARRALIA2xxDriverTestStatus.ForeColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 0 ) ) ) ), ( (int)( ( (byte)( 178 ) ) ) ), ( (int)( ( (byte)( 247 ) ) ) ) );
            this.lblGARRALIA2xxDriverTestStatus.Name = "lblGARRALIA2xxDriverTestStatus";
            this.lblGARRALIA2xxDriverTestStatus.UseMnemonic = false;
            // 
            // pnlImgGARRALIA2xxDriverTestBusy
            // 
            resources.ApplyResources( this.pnlImgGARRALIA2xxDriverTestBusy, "pnlImgGARRALIA2xxDriverTestBusy" );
            this.pnlImgGARRALIA2xxDriverTestBusy.BackColor = System.Drawing.Color.Transparent;
            this.pnlImgGARRALIA2xxDriverTestBusy.Controls.Add( this.imgGARRALIA2xxDriverTestBusy );
            this.pnlImgGARRALIA2xxDriverTestBusy.Name = "pnlImgGARRALIA2xxDriverTestBusy";
            // 
            // imgGARRALIA2xxDriverTestBusy
            // 
            this.imgGARRALIA2xxDriverTestBusy.Image = global::ZalnoVio.Properties.Resources.icoLoading;
            resources.ApplyResources( this.imgGARRALIA2xxDriverTestBusy, "imgGARRALIA2xxDriverTestBusy" );
            this.imgGARRALIA2xxDriverTestBusy.Name = "imgGARRALIA2xxDriverTestBusy";
            this.imgGARRALIA2xxDriverTestBusy.TabStop = false;
            // 
            // pnlImgGARRALIA2xxDriverTestRetry
            // 
            resources.ApplyResources( this.pnlImgGARRALIA2xxDriverTestRetry, "pnlImgGARRALIA2xxDriverTestRetry" );
            this.pnlImgGARRALIA2xxDriverTestRetry.BackColor = System.Drawing.Color.Transparent;
            this.pnlImgGARRALIA2xxDriverTestRetry.Controls.Add( this.imgGARRALIA2xxDriverTestRetry );
            this.pnlImgGARRALIA2xxDriverTestRetry.Name = "pnlImgGARRALIA2xxDriverTestRetry";
            // 
            // imgGARRALIA2xxDriverTestRetry
            // 
            this.imgGARRALIA2xxDriverTestRetry.Cursor = System.Windows.Forms.Cursors.Hand;
            this.imgGARRALIA2xxDriverTestRetry.Image = global::ZalnoVio.Properties.Resources.icoRefresh;
            resources.ApplyResources( this.imgGARRALIA2xxDriverTestRetry, "imgGARRALIA2xxDriverTestRetry" );
            this.imgGARRALIA2xxDriverTestRetry.Name = "imgGARRALIA2xxDriverTestRetry";
            this.imgGARRALIA2xxDriverTestRetry.TabStop = false;
            this.imgGARRALIA2xxDriverTestRetry.Click += new System.EventHandler( this.imgGARRALIA2xxDriverTestRetry_Click );
            // 
            // pnlGARRALIA2xxDriverInstall
            // 
            appearance1.BackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 222 ) ) ) ), ( (int)( ( (byte)( 222 ) ) ) ), ( (int)( ( (byte)( 222 ) ) ) ) );
            resources.ApplyResources( appearance1.FontData, "appearance1.FontData" );
            resources.ApplyResources( appearance1, "appearance1" );
            appearance1.ForceApplyResources = "FontData|";
            this.pnlGARRALIA2xxDriverInstall.Appearance = appearance1;
            resources.ApplyResources( this.pnlGARRALIA2xxDriverInstall, "pnlGARRALIA2xxDriverInstall" );
            // 
            // pnlGARRALIA2xxDriverInstall.ClientArea
            // 
            this.pnlGARRALIA2xxDriverInstall.ClientArea.Controls.Add( this.lnkGARRALIA2xxDriverInstall );
            this.pnlGARRALIA2xxDriverInstall.Name = "pnlGARRALIA2xxDriverInstall";
            // 
            // lnkGARRALIA2xxDriverInstall
            // 
            this.lnkGARRALIA2xxDriverInstall.ActiveLinkColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 0 ) ) ) ), ( (int)( ( (byte)( 75 ) ) ) ), ( (int)( ( (byte)( 133 ) ) ) ) );
            resources.ApplyResources( this.lnkGARRALIA2xxDriverInstall, "lnkGARRALIA2xxDriverInstall" );
            this.lnkGARRALIA2xxDriverInstall.ForeColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 229 ) ) ) ), ( (int)( ( (byte)( 119 ) ) ) ), ( (int)( ( (byte)( 38 ) ) ) ) );
            this.lnkGARRALIA2xxDriverInstall.LinkColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 229 ) ) ) ), ( (int)( ( (byte)( 119 ) ) ) ), ( (int)( ( (byte)( 38 ) ) ) ) );
            this.lnkGARRALIA2xxDriverInstall.Name = "lnkGARRALIA2xxDriverInstall";
            this.lnkGARRALIA2xxDriverInstall.TabStop = true;
            this.lnkGARRALIA2xxDriverInstall.VisitedLinkColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 229 ) ) ) ), ( (int)( ( (byte)( 119 ) ) ) ), ( (int)( ( (byte)( 38 ) ) ) ) );
            this.lnkGARRALIA2xxDriverInstall.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler( this.lnkGARRALIA2xxDriverInstall_LinkClicked );
            // 
            // GARRALIA2xxDriverCheckPanel
            // 
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add( this.pnlGARRALIA2xxDriverTestFixed );
            this.Name = "GARRALIA2xxDriverCheckPanel";
            this.Load += new System.EventHandler( this.GARRALIA2xxDriverCheckPanel_Load );
            this.pnlGARRALIA2xxDriverTestFixed.ResumeLayout( false );
            this.pnlGARRALIA2xxDriverTestFixed.PerformLayout();
            this.pnlGARRALIA2xxDriverTest.ClientArea.ResumeLayout( false );
            this.pnlGARRALIA2xxDriverTest.ClientArea.PerformLayout();
            this.pnlGARRALIA2xxDriverTest.ResumeLayout( false );
            this.pnlGARRALIA2xxDriverTest.PerformLayout();
            this.pnlImgGARRALIA2xxDriverTestBusy.ResumeLayout( false );
            this.pnlImgGARRALIA2xxDriverTestBusy.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.imgGARRALIA2xxDriverTestBusy ) ).EndInit();
            this.pnlImgGARRALIA2xxDriverTestRetry.ResumeLayout( false );
            this.pnlImgGARRALIA2xxDriverTestRetry.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize)( this.imgGARRALIA2xxDriverTestRetry ) ).EndInit();
            this.pnlGARRALIA2xxDriverInstall.ClientArea.ResumeLayout( false );
            this.pnlGARRALIA2xxDriverInstall.ResumeLayout( false );
            this.pnlGARRALIA2xxDriverInstall.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel pnlGARRALIA2xxDriverTestFixed;
        private System.Windows.Forms.Label lblGARRALIA2xxDriverTestStatus;
        private System.Windows.Forms.Panel pnlImgGARRALIA2xxDriverTestBusy;
        private System.Windows.Forms.PictureBox imgGARRALIA2xxDriverTestBusy;
        private System.Windows.Forms.Panel pnlImgGARRALIA2xxDriverTestRetry;
        private System.Windows.Forms.LinkLabel lnkGARRALIA2xxDriverInstall;
        private System.Windows.Forms.PictureBox imgGARRALIA2xxDriverTestRetry;
        private Infragistics.Win.Misc.UltraPanel pnlGARRALIA2xxDriverInstall;
        private Infragistics.Win.Misc.UltraPanel pnlGARRALIA2xxDriverTest;
    }
}
