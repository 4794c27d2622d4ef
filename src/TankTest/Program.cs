/*
 * Starts the desktop application. It uses a named mutex to refuse a second running instance, hooks
 * a handler for unhandled UI-thread exceptions, applies the user's culture, connects a singleton
 * log to debug, file and splash-screen observers, and checks the licence before the main form
 * runs. When the licence is inactive, a licence dialog decides whether to quit, carry on, or check
 * again. The file logger is kept in a static field so the exception handler can point the user to
 * its log file. Any exception that reaches Main is shown in a plain message box, and then Main
 * returns.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using TankTest.License;
using TankTest.BAL;
using TankTest.Common;
using TankTest.Common.Interfaces;
using TankTest.Shared;
using System.Resources;
using System.Reflection;
using System.Text;
using System.IO;
using Logger = SingletonLogger.Logger;
using TankTest.BAL.Translation;
using System.Security.Permissions;

namespace TankTest
{
    static class Program
    {
        /// <summary>
        /// Created with initial ownership under a fixed system-wide name. Keeping it in a static
        /// field keeps the mutex referenced for the whole run.
        /// </summary>
        private static Mutex app_mutex = new Mutex(true, "{37049D49-58E1-4797-8513-6DAE9D5FA925}");
        /// <summary>
        /// Stays null until Main builds the file logger. Application_ThreadException checks for
        /// null before reading its file name.
        /// </summary>
        private static Logger.FileLogger m_FileLogger = null;

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                // With a zero timeout, WaitOne returns at once. It returns true when this process
                // owns the mutex or it is free, and false when another running instance holds it.
                if (!app_mutex.WaitOne(TimeSpan.Zero, false))
                {
                    //aplication is already running, so close the app
                    string appName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
                    // Labels is read here before InitCultureInfo runs, so this message uses the
                    // culture in effect at process start.
                    MessageBox.Show(appName + " " + Labels.Software_AlreadyOnRunning, appName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                // Registered before any form exists, so exceptions raised on the UI thread during
                // the whole run reach the handler below instead of the default Windows Forms error
                // dialog.
                Application.ThreadException += new ThreadExceptionEventHandler(Application_ThreadException);

                // Both visual-style calls must come before the first window is created.
                // SetCompatibleTextRenderingDefault throws once any window exists.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                frmMain.CreateRootFolder();

                // The user config is read once here. It sets the UI culture now and is later
                // handed to the main form.
                IUserConfig myUserConfig = UserConfigController.GetData();
                Settings.InitCultureInfo(myUserConfig.UICulture);

                ResourceManager resources = new ResourceManager("TankTest.Strings.HarcodedStrings", Assembly.GetExecutingAssembly());

                //creating log to save report steps
                Logger.Log log = Logger.Log.Instance;
                // The file logger writes under Settings.LoggerFolder. Its file name is later shown
                // by the exception handler.
                m_FileLogger = new Logger.FileLogger(Settings.LoggerFolder);
                Logger.DebugLogger debugLogger = new Logger.DebugLogger();
                Logger.SplashLogger splashLogger = new Logger.SplashLogger(Properties.Resources.SplashScreen, 100);
                // The singleton log passes each message to every registered observer, so after
                // these three calls a message goes to debug output, the log file and the splash
                // screen.
                log.RegisterObserver(debugLogger);
                log.RegisterObserver(m_FileLogger);
                log.RegisterObserver(splashLogger);

                // Logged only after all observers are registered, so this first message reaches
                // all three.
                Logger.Log.Instance.LogMsg(Labels.Software_Starting, Logger.Log.Level.Info);

                //check for valid license
                Logger.Log.Instance.LogMsg(Labels.Software_Check_License, Logger.Log.Level.Debug);
                LicenseLogic LicenceLogic = new LicenseLogic();
                LicenceLogic.CheckForValidLicence();
                // Only when CheckActiveLicence reports false does the licence dialog appear.
                // Otherwise startup goes straight on to the main form.
                if (!LicenceLogic.CheckActiveLicence())
                {
                    Logger.Log.Instance.LogMsg(Labels.Software_Invalid_License, Logger.Log.Level.Warning);
                    LicenceForm form = new LicenceForm();
                    form.ShowLanguageList = true;
                    // Cancel quits. Ignore continues without another check. Any other result, such
                    // as OK, re-runs both licence checks, and the program quits if the licence is
                    // still inactive.
                    DialogResult result = form.ShowDialog();
                    if (result == DialogResult.Cancel)
                    {
                        // Application.Exit only ends running message loops. Environment.Exit ends
                        // the whole process with exit code 1. The logger is terminated before
                        // either path.
                        if (Application.MessageLoop)
                        {
                            // WinForms app
                            Logger.Log.Instance.Terminate();
                            Application.Exit();
                        }
                        else
                        {
                            // Console app
                            Logger.Log.Instance.Terminate();
                            // Environment.Exit needs the unmanaged-code permission. If the demand
                            // fails, its SecurityException lands in the outer catch and is shown
                            // as a message box.
                            SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                            permission.Demand();
                            System.Environment.Exit(1);
                        }
                    }
                    else if (result == DialogResult.Ignore)
                    {
                        //continue
                    }
                    else
                    {
                        // Re-runs the same two calls as before the dialog, because the dialog may
                        // have changed the stored licence.
                        LicenceLogic.CheckForValidLicence();
                        if (!LicenceLogic.CheckActiveLicence())
                        {
                            MessageBox.Show(Labels.Software_Invalid_License_Active,
                                Labels.Software_Invalid_License_Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            if (Application.MessageLoop)
                            {
                                // WinForms app
                                Logger.Log.Instance.Terminate();
                                Application.Exit();
                            }
                            else
                            {
                                // Console app
                                Logger.Log.Instance.Terminate();
                                SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode);
                                permission.Demand();
                                System.Environment.Exit(1);
                            }
                        }
                    }
                }

                Thread.Sleep(500); // Thread sleep for test the update of task progress info
                Logger.Log.Instance.LogMsg(Labels.Software_License_Checked, Logger.Log.Level.Debug);

                // Blocks until the main form closes. The user config read above is passed to the
                // form.
                Application.Run(new frmMain(myUserConfig));
            }
            catch(Exception exception)
            {
                // Only the message text is shown. After this, Main returns and the process ends.
                MessageBox.Show(exception.Message);
            }
        }

        /// <summary>
        /// Logs the exception, then builds a support message with up to two levels of inner
        /// exception messages, the result of StringHelpers.GetFirstLines on the stack trace with 1,
        /// and the log file path when the file logger exists.
        /// </summary>
        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            LogHelpers.LogException("Application Thread Exception", e.Exception);

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("An unexpected error occured! Please retry the action.");
            sb.AppendLine(Environment.NewLine + "If the problem persists, even after restarting the software, please contact your GARRALIA dealer for support.");

            sb.AppendLine(Environment.NewLine + Environment.NewLine + "SUPPORT INFORMATION");
            sb.AppendLine(" - UNHANDLED EXCEPTION: " + e.Exception.Message);
            if (e.Exception.InnerException != null)
                sb.AppendLine(" - INNER EXCEPTION: " + e.Exception.InnerException.Message);
            // Both levels are checked, because reading the second inner exception when the first
            // is null would throw inside the handler.
            if (e.Exception.InnerException != null && e.Exception.InnerException.InnerException != null)
            {
                sb.AppendLine(" - INNER INNER EXCEPTION: " + e.Exception.InnerException.InnerException.Message);
            }

            sb.AppendLine(" - STACK TRACE: " + StringHelpers.GetFirstLines(e.Exception.StackTrace, 1));

            if (m_FileLogger != null)
            {
                // The path is the logger folder combined with the file logger's p_FileName.
                sb.AppendLine(" - MORE: More technical details available in log file: " + Path.Combine(Settings.LoggerFolder, m_FileLogger.p_FileName));
            }

            // Once the dialog closes the handler returns. With a handler attached, Windows Forms
            // keeps the application running rather than ending it.
            MessageBox.Show(sb.ToString(), "Unhandled error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
