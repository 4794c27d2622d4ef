using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GARRALIA;
using GARRALIA.SharedClasses;
using GARRALIA.SharedClasses.Enums;
using GARRALIA.Update;
using Xunit;
using Environment = GARRALIA.SharedClasses.Enums.Environment;

namespace TankTest.Tests
{
    /// <summary>
    /// The software update against the extranet and FTP stand-ins (stubs/start). TankTest.exe is
    /// 1.0.0.0; the stand-in holds TankTest Reporter 1.1.0.0 for PROD (optional) and Live
    /// (required), nothing for Press.
    /// </summary>
    public class SoftwareUpdateTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so Init runs every time; it sets up the
        /// folders only once.
        /// </summary>
        public SoftwareUpdateTests()
        {
            TestEnvironment.Init();
        }

        private static object Call(string method, object argument)
        {
            // GetMethod returns null for a name that does not match, and Invoke then throws a
            // NullReferenceException.
            MethodInfo info = typeof(SoftwareUpdater).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance);
            return info.Invoke(new SoftwareUpdater(Settings.UpdateFolder), new[] { argument });
        }

        private static void Wait(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // The condition is checked at least every 20 ms, for up to 30 s.
            while (!done() && watch.Elapsed.TotalSeconds < 30)
            {
                // DoEvents handles queued messages on this thread, such as Invoke calls and timer
                // ticks, so the work being waited on can finish.
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // The condition is checked once more, so a timeout fails the test here and does not
            // return quietly.
            Assert.True(done());
        }

        private static UpdateEventArgs Check(Environment environment, Assembly assembly)
        {
            UpdateEventArgs result = null;
            SoftwareUpdater updater = new SoftwareUpdater(Settings.UpdateFolder);
            // The handler keeps the last args raised; result stays null if the event does not come
            // during the call.
            updater.OnUpdateChecked += (s, e) => result = e;
            updater.CheckForSoftwareUpdates(SoftwareCode.TankTestReporter, environment, assembly, false);
            return result;
        }

        [Theory]
        [InlineData("1.2.345.6", 102034506)]
        [InlineData("0.2.345.6", 2034506)]
        public void VersionToInt_AndBack(string version, int packed)
        {
            Assert.Equal(packed, SoftwareUpdater.VersionToInt(new Version(version)));
            // VersionToString must turn the packed number back into the same dotted text.
            Assert.Equal(version, Call("VersionToString", packed));
        }

        [Theory]
        [InlineData(Environment.PROD, SoftwareUpdater.UpdateCheck.OptionalUpdate)]
        [InlineData(Environment.Live, SoftwareUpdater.UpdateCheck.RequiredUpdate)]
        public void Check_FindsTheNewerVersion_AndOpensTheUpdater(Environment environment, SoftwareUpdater.UpdateCheck expected)
        {
            // TankTest.exe is passed as the assembly, so the current version being compared is
            // 1.0.0.0.
            UpdateEventArgs checkedArgs = Check(environment, typeof(frmMain).Assembly);

            Assert.Equal(expected, checkedArgs.UpdateCheck);
            Assert.Equal("1.1.0.0", checkedArgs.NewVersion);
            frmUpdate window = null;
            // The list is a copy of OpenForms taken before filtering. A window counts only once
            // its handle exists, because Invoke below needs one.
            Wait(() => (window = Application.OpenForms.Cast<Form>().ToList().OfType<frmUpdate>().FirstOrDefault(f => f.IsHandleCreated)) != null);
            // Invoke runs the reads on the thread that owns the window's handle, and the result
            // joins the label text and the Later button state into one string.
            string shown = (string)window.Invoke(new Func<string>(() => window.lblInfo.Text + "|Later " + window.btnLater.Enabled));
            window.Invoke((MethodInvoker)window.Close);
            Wait(() => window.IsDisposed);
            bool required = expected == SoftwareUpdater.UpdateCheck.RequiredUpdate;
            Assert.Contains("TankTest Reporter (GARRALIA)", shown);
            Assert.Contains("Current version: 1.0.0.0", shown);
            Assert.Contains("New version: 1.1.0.0 (" + (required ? "required" : "optional") + ")", shown);
            Assert.Contains("1 update(s) for TankTestReporter (" + environment + ")", shown);
            // Later can be clicked for an optional update and is disabled for a required one.
            Assert.EndsWith("|Later " + !required, shown);
        }

        [Fact]
        public void Check_WithoutANewerVersion_SaysNoUpdates_AndOpensNothing()
        {
            Properties.TankTestReporter settings = Properties.TankTestReporter.Default;
            Environment kept = settings.App_Environment;
            settings.App_Environment = Environment.Press;
            try
            {
                using (frmMain main = new frmMain(null))
                {
                    main.Show();
                    bool answered = false;
                    // The menu click and the wait both run inside Run, so its timer keeps ticking.
                    // The answer only sets the flag, and Run then closes the box.
                    var captions = ModalHelper.Run(() =>
                    {
                        main.mnuCheckForUpdates.PerformClick();
                        Wait(() => answered);
                    }, box => answered = true);
                    // Only one modal box opens, and its caption is the main window's title.
                    Assert.Equal(new[] { main.Text }, captions);
                }
                // No frmUpdate should remain open after the "no updates" answer.
                Assert.Empty(Application.OpenForms.OfType<frmUpdate>());
            }
            finally
            {
                settings.App_Environment = kept;
            }
        }

        [Fact]
        public void Download_FetchesTheImageIntoTheUpdateFolder_AndStartsIt()
        {
            UpdateRequestResponse response = new ExtranetProxyClient("", "").CreateSoftwareUpdateRequest(SoftwareCode.TankTestReporter, 100000000, Environment.PROD);
            UpdateImage image = response.updateImages[0];
            string local = Path.Combine(Settings.UpdateFolder, image.fileName);
            string log = Path.ChangeExtension(local, ".log");
            // The old log is deleted, so the wait at the end can only pass on a log written by
            // this run's setup.
            File.Delete(log);

            using (frmUpdate form = new frmUpdate(Settings.UpdateFolder, "TankTest Reporter", "GARRALIA", "1.0.0.0", "1.1.0.0", response))
            {
                form.Show();
                form.btnDownload.PerformClick();
                // The form closes itself after the download, so the test waits for it to be
                // disposed before reading the progress bar.
                Wait(() => form.IsDisposed);
                Assert.Equal(100, form.pbDownload.Value);
            }

            string root = AppDomain.CurrentDomain.BaseDirectory;
            // The search climbs parent folders from the test binaries until it finds the one that
            // holds stubs.
            while (!Directory.Exists(Path.Combine(root, "stubs")))
            {
                root = Path.GetDirectoryName(root);
            }
            Assert.Equal(File.ReadAllBytes(Path.Combine(root, "stubs", "ftp", "images", image.filePath, image.fileName)), File.ReadAllBytes(local));
            // the setup creates its log before it writes it
            Wait(() => File.Exists(log) && File.ReadAllText(log).Contains("installed from " + local));
        }
    }
}
