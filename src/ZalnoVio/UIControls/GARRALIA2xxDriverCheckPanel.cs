/*
 * User control that checks for the device in the background when it loads and shows the outcome as
 * a colored status line, a busy icon, a retry icon and an install link. StartDriverCheckFromThread
 * shows the busy state and runs ConnectionChecker.Check on a BackgroundWorker; the result lands in
 * connectionCheckResponse and RunWorkerCompleted maps it to the UI through
 * ConnectionStatusChanged. The install link runs GARRALIA2xxDriverSetup and, when that process
 * exits, asks the user to retry instead of checking again automatically. The UI helpers marshal to
 * the control's thread, because the setup's exit notice can arrive on another thread.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Infragistics.Win.Misc;
using GARRALIA.SharedClasses.Style;

namespace ZalnoVio.UIControls
{
    public partial class GARRALIA2xxDriverCheckPanel : UserControl
    {
        /// <summary>
        /// Stays null in the forms designer, where no worker is created.
        /// </summary>
        private BackgroundWorker m_DriverCheckWorker;
        /// <summary>
        /// Written by DoWork on the worker thread and read in RunWorkerCompleted; null until the
        /// first check has finished.
        /// </summary>
        private Classes.ConnectionCheckResponse connectionCheckResponse;

        public GARRALIA2xxDriverCheckPanel()
        {
            InitializeComponent();

            // Skips creating the worker at design time so no WMI query runs inside the designer.
            if ( LicenseManager.UsageMode != LicenseUsageMode.Designtime )
            {
                InitDriverCheckWorker();
            }
        }

        private void GARRALIA2xxDriverCheckPanel_Load( object sender, EventArgs e )
        {
            this.Dock = DockStyle.Top;

            if ( LicenseManager.UsageMode != LicenseUsageMode.Designtime )
            {
                StartDriverCheckFromThread();
            }
        }
        protected override bool ProcessDialogKey( Keys keyData )
        {
            return base.ProcessDialogKey( keyData );
        }


#region Driver Check Worker Members

        private void InitDriverCheckWorker()
        {
            m_DriverCheckWorker = new BackgroundWorker();
            m_DriverCheckWorker.DoWork += new DoWorkEventHandler( m_DriverCheckWorker_DoWork );
            m_DriverCheckWorker.ProgressChanged += new ProgressChangedEventHandler( m_DriverCheckWorker_ProgressChanged );
            m_DriverCheckWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler( m_DriverCheckWorker_RunWorkerCompleted );

            // Progress reporting must be enabled for the ReportProgress call in DoWork, which
            // would otherwise throw InvalidOperationException.
            m_DriverCheckWorker.WorkerReportsProgress = true;
            m_DriverCheckWorker.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// Runs on the UI thread that started the worker, after DoWork has stored the result in
        /// connectionCheckResponse.
        /// </summary>
        private void m_DriverCheckWorker_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
        {
            toggleGARRALIA2xxDriverTestBusy( false );

            ConnectionStatusChanged();
        }

        /// <summary>
        /// An UNSTABLE_DRIVER result takes precedence and offers the install link and retry. Any
        /// other result that is not CONNECTED, which includes a check that failed before a device
        /// matched, shows device-not-found with retry only; the remaining case, CONNECTED without
        /// UNSTABLE_DRIVER, shows ready and hides both. CheckStatus is not consulted.
        /// </summary>
        private void ConnectionStatusChanged()
        {
            if ( connectionCheckResponse.DriverStatus == Enums.DriverStatus.UNSTABLE_DRIVER )
            {
                setLblGARRALIA2xxDriverTestStatus( Translation.Labels.DriverNotFound + Environment.NewLine + Translation.Labels.DriverUnstable, MessageLevel.Error );
                toggleLnkGARRALIA2xxDriverInstall( true );
                toggleGARRALIA2xxDriverTestRetry( true );
            }
            else if ( connectionCheckResponse.ConnectionStatus != Enums.ConnectionStatus.CONNECTED )
            {
                setLblGARRALIA2xxDriverTestStatus( Translation.Labels.DeviceNotFound, MessageLevel.Warning );
                toggleLnkGARRALIA2xxDriverInstall( false );
                toggleGARRALIA2xxDriverTestRetry( true );
            }
            else
            {
                setLblGARRALIA2xxDriverTestStatus( Translation.Labels.DriverAndDeviceReady );
                toggleLnkGARRALIA2xxDriverInstall( false );
                toggleGARRALIA2xxDriverTestRetry( false );
            }
        }

        private void m_DriverCheckWorker_ProgressChanged( object sender, ProgressChangedEventArgs e )
        {

        }

        /// <summary>
        /// Runs on a pool thread and hands the result over through the field rather than through
        /// e.Result.
        /// </summary>
        private void m_DriverCheckWorker_DoWork( object sender, DoWorkEventArgs e )
        {
            connectionCheckResponse = ConnectionChecker.Check();
            m_DriverCheckWorker.ReportProgress( 100 );
        }

        private void imgGARRALIA2xxDriverTestRetry_Click( object sender, EventArgs e )
        {
            StartDriverCheckFromThread();
        }

        /// <summary>
        /// RunWorkerAsync throws while the worker is still busy; the retry icon is hidden here and
        /// shown again only by ConnectionStatusChanged or after the setup exits, so it cannot start
        /// a second run.
        /// </summary>
        private void StartDriverCheckFromThread()
        {
            SetGARRALIA2xxDriverCheckStatusRunning();

            if ( m_DriverCheckWorker != null )
                m_DriverCheckWorker.RunWorkerAsync();
        }

        private void SetGARRALIA2xxDriverCheckStatusRunning()
        {
            setLblGARRALIA2xxDriverTestStatus( Translation.Labels.DriverAndDeviceSearching );
            toggleGARRALIA2xxDriverTestBusy( true );
            toggleGARRALIA2xxDriverTestRetry( false );
        }

        /// <summary>
        /// Hides the install link so a second setup cannot be started while one is running.
        /// </summary>
        private void SetGARRALIA2xxDriverSetupRunning()
        {
            toggleLnkGARRALIA2xxDriverInstall( false );
            setLblGARRALIA2xxDriverTestStatus( Translation.Labels.DriverInstalling );
            toggleGARRALIA2xxDriverTestBusy( true );
            toggleGARRALIA2xxDriverTestRetry( false );
        }

        /// <summary>
        /// Called from the setup's exit notice, so it relies on the helpers' Invoke path; showing
        /// the retry icon lets the user run a new check after the install.
        /// </summary>
        private void SetGARRALIA2xxDriverSetupClosed()
        {
            setLblGARRALIA2xxDriverTestStatus( Translation.Labels.DriverInstallReady + Environment.NewLine + Translation.Labels.DriverInstallReadyLoading, MessageLevel.Warning );
            toggleGARRALIA2xxDriverTestBusy( false );
            toggleGARRALIA2xxDriverTestRetry( true );
        }

        /// <summary>
        /// The Exit handler is attached before Launch so an installer that ends quickly still
        /// reports back to this panel.
        /// </summary>
        private void lnkGARRALIA2xxDriverInstall_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
        {
            GARRALIA2xxDriverSetup driverSetup = new GARRALIA2xxDriverSetup();
            driverSetup.Exit += new DriverInstallProcessEventHandler( this.driverSetup_Exit );

            SetGARRALIA2xxDriverSetupRunning();

            driverSetup.Launch();
        }

        private void driverSetup_Exit( object sender, EventArgs e )
        {
            SetGARRALIA2xxDriverSetupClosed();
        }

        #endregion

#region UI Control Helpers

        private void setLblGARRALIA2xxDriverTestStatus( string statusText )
        {
            setLblGARRALIA2xxDriverTestStatus( statusText, MessageLevel.Info );
        }

        /// <summary>
        /// Warning maps to BLUE_MEDIUM, Error to ALT_RED, and Info, like any other value, to
        /// BLUE_DARK. Invoke blocks the calling thread until the UI thread has applied the color
        /// and text.
        /// </summary>
        private void setLblGARRALIA2xxDriverTestStatus( string statusText, MessageLevel level )
        {
            System.Drawing.Color statusColor;

            switch ( level )
            {
                case MessageLevel.Warning:
                    statusColor = Colors.BLUE_MEDIUM;
                    break;
                case MessageLevel.Error:
                    statusColor = Colors.ALT_RED;
                    break;

                default:
                    statusColor = Colors.BLUE_DARK;
                    break;
            }

            if ( lblGARRALIA2xxDriverTestStatus.InvokeRequired )
            {
                this.Invoke( new MethodInvoker( delegate
                {
                    lblGARRALIA2xxDriverTestStatus.ForeColor = statusColor;
                    lblGARRALIA2xxDriverTestStatus.Text = statusText;
                } ) );
            }
            else
            {
                lblGARRALIA2xxDriverTestStatus.ForeColor = statusColor;
                lblGARRALIA2xxDriverTestStatus.Text = statusText;
            }
        }

        /// <summary>
        /// Uses the same Invoke pattern as the status label, so this and the other toggles can be
        /// called from the UI thread or from the setup's exit thread.
        /// </summary>
        private void toggleGARRALIA2xxDriverTestBusy( bool visible )
        {
            if ( pnlImgGARRALIA2xxDriverTestBusy.InvokeRequired )
            {
                this.Invoke( new MethodInvoker( delegate
                {
                    pnlImgGARRALIA2xxDriverTestBusy.Visible = visible;
                } ) );
            }
            else
            {
                pnlImgGARRALIA2xxDriverTestBusy.Visible = visible;
            }
        }

        private void toggleGARRALIA2xxDriverTestRetry( bool visible )
        {
            if ( pnlImgGARRALIA2xxDriverTestRetry.InvokeRequired )
            {
                this.Invoke( new MethodInvoker( delegate
                {
                    pnlImgGARRALIA2xxDriverTestRetry.Visible = visible;
                } ) );
            }
            else
            {
                pnlImgGARRALIA2xxDriverTestRetry.Visible = visible;
            }
        }

        private void toggleLnkGARRALIA2xxDriverInstall( bool visible )
        {
            if ( lnkGARRALIA2xxDriverInstall.InvokeRequired )
            {
                this.Invoke( new MethodInvoker( delegate
                {
                    lnkGARRALIA2xxDriverInstall.Visible = visible;
                } ) );
            }
            else
            {
                lnkGARRALIA2xxDriverInstall.Visible = visible;
            }
        }

#endregion

        /// <summary>
        /// Selects the status color in setLblGARRALIA2xxDriverTestStatus; Info is the level the
        /// one-argument overload passes.
        /// </summary>
        enum MessageLevel
        {
            Info,
            Warning,
            Error
        };
    }
}
