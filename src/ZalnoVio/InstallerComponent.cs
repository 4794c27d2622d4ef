/*
 * Installer class found by install tooling through RunInstaller(true). During Install it starts
 * the bundled driver setup when the device is attached but its driver is not reported as
 * INSTALLED, and on commit it deletes the .InstallState file beside the installed assembly.
 */
using ZalnoVio.Classes;
using ZalnoVio.Enums;
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Reflection;

namespace ZalnoVio
{
    [System.ComponentModel.RunInstaller( true )]
    public partial class InstallerComponent : Installer
    {
        public InstallerComponent()
        {
            InitializeComponent();
        }

        public override void Install( IDictionary stateSaver )
        {
            base.Install( stateSaver );

            ConnectionCheckResponse checkResponse = ConnectionChecker.Check();
            // Launch only starts the setup process and returns; Install does not wait for the
            // installer to finish.
            if ( checkResponse.ConnectionStatus == ConnectionStatus.CONNECTED && checkResponse.DriverStatus != DriverStatus.INSTALLED )
            {
                GARRALIA2xxDriverSetup setup = new GARRALIA2xxDriverSetup();
                setup.Launch();
            }
        }

        protected override void OnCommitting( IDictionary savedState )
        {
            base.OnCommitting( savedState );

            try
            {
                string targetDir = this.Context.Parameters["assemblypath"];

                // Cuts the path at its last backslash, so C:\Apps\Tool.dll becomes C:\Apps; any
                // failure in this block, including a path without a backslash, is swallowed so the
                // commit still proceeds.
                targetDir = targetDir.Substring( 0, targetDir.LastIndexOf( '\\' ) );

                string assemblyName = Assembly.GetExecutingAssembly().GetName().Name;

                string targetStateFile = Path.Combine(targetDir, assemblyName + ".InstallState");

                if ( File.Exists( targetStateFile ) )
                {
                    File.Delete( targetStateFile );
                }
            }
            catch ( Exception )
            {
            }
        }
    }
}
