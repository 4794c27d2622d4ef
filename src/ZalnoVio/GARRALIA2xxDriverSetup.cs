/*
 * Writes the installer bytes embedded in the resources to a fixed folder under the user's local
 * application data and starts that file as a separate process. Launch prepares the folder, writes
 * the file, re-reads it against the embedded bytes, then starts the process while still holding
 * the file open. The Process object's Exited event is routed through driverInstallProcess_Exited
 * to this class's Exit event, so callers subscribe to Exit before calling Launch, which returns
 * without waiting for the installer.
 */
using System;
using System.Diagnostics;
using System.IO;
using ZalnoVio.Properties;

namespace ZalnoVio
{
    /// <summary>
    /// Writes the embedded driver installer to a folder of the current user and runs it. Exit fires
    /// when that process ends.
    /// </summary>
    public class GARRALIA2xxDriverSetup
    {
        // drivers folder ini
        private static string m_RootFolder = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ), "GARRALIA" );
        /// <summary>
        /// Under the current user's local application data, which other users cannot write to.
        /// </summary>
        private static string m_DriversFolder = Path.Combine( m_RootFolder, "GARRALIA2xxDriverInstaller" );
        // drivers folder end

        private Process m_DriverInstallProcess;

        public event DriverInstallProcessEventHandler Exit;

        /// <summary>
        /// The handler is copied to a local first so an unsubscribe on another thread between the
        /// null test and the call cannot leave a null delegate to invoke.
        /// </summary>
        protected virtual void OnExit( EventArgs e )
        {
            DriverInstallProcessEventHandler handler = Exit;
            if ( handler != null )
                handler( this, e );
        }

        /// <summary>
        /// A major version above 5 selects %PUBLIC%; a system reporting version 5.1, for example,
        /// falls back to %ALLUSERSPROFILE%.
        /// </summary>
        public static string GetAllUsersPublicFolder()
        {
            if ( Environment.OSVersion.Version.Major > 5 )
            {
                return Environment.ExpandEnvironmentVariables( "%PUBLIC%" );
            }
            else
            {
                return Environment.ExpandEnvironmentVariables( "%ALLUSERSPROFILE%" );
            }
        }

        public void Launch()
        {
            Launch( false );
        }

        /// <summary>
        /// An existing copy of the installer is deleted first; a failed delete is ignored, and the
        /// write that follows then either overwrites the file or throws out of Launch.
        /// </summary>
        public void Launch( bool showDriversFolder )
        {
            string filePath = Path.Combine( m_DriversFolder, "GARRALIA2xxDriverInstaller.exe" );

            if ( !Directory.Exists( m_DriversFolder ) )
            {
                Directory.CreateDirectory( m_DriversFolder );
            }
            else
            {
                if ( File.Exists( filePath ) )
                {
                    try
                    {
                        File.Delete( filePath );
                    }
                    catch ( Exception ) { }
                }
            }

            byte[] installerBytes = Resources.GARRALIA2xxDriverInstaller;

            File.WriteAllBytes( filePath, installerBytes );

            if ( showDriversFolder == true )
            {
                Process.Start( m_DriversFolder );
            }

            m_DriverInstallProcess = new Process();

            m_DriverInstallProcess.StartInfo.FileName = filePath;
            // Without EnableRaisingEvents the Exited handler would never run and Exit would never
            // fire.
            m_DriverInstallProcess.EnableRaisingEvents = true;
            m_DriverInstallProcess.Exited += new EventHandler( driverInstallProcess_Exited );

            // Keep the written installer open without write or delete sharing until the process has started
            using ( FileStream installerFile = new FileStream( filePath, FileMode.Open, FileAccess.Read, FileShare.Read ) )
            {
                // The comparison reads the file under the same read-only share that is held while
                // the process starts, so a file changed between the write and this point is
                // refused with an IOException.
                if ( !HasContent( installerFile, installerBytes ) )
                {
                    throw new IOException( "The driver installer file does not match the embedded installer: " + filePath );
                }

                m_DriverInstallProcess.Start();
            }
        }

        /// <summary>
        /// Returns true only when the stream holds exactly the expected bytes. Read may return
        /// fewer bytes than asked, so the loop keeps reading until the buffer is full and treats a
        /// zero or negative count as a short file.
        /// </summary>
        private static bool HasContent( Stream stream, byte[] expected )
        {
            if ( stream.Length != expected.Length )
                return false;

            byte[] actual = new byte[expected.Length];
            int offset = 0;
            while ( offset < actual.Length )
            {
                int read = stream.Read( actual, offset, actual.Length - offset );
                if ( read <= 0 )
                    return false;
                offset += read;
            }

            for ( int i = 0; i < expected.Length; i++ )
            {
                if ( actual[i] != expected[i] )
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Runs on the thread that raises Exited, not necessarily the UI thread, so subscribers to
        /// Exit must marshal any control updates themselves.
        /// </summary>
        private void driverInstallProcess_Exited( object sender, EventArgs e )
        {
            // Proces exit, we have to call the event
            Console.WriteLine( "Exit time:    {0}\r\n" +
                "Exit code:    {1}",
                m_DriverInstallProcess.ExitTime, m_DriverInstallProcess.ExitCode );

            this.OnExit( new EventArgs() );
        }
    }
}
