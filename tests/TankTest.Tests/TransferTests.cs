using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using TankTest.BAL;
using TankTest.Common;
using TankTest.Common.Interfaces;
using TankTest.Forms;
using TankTest.Properties;
using Xunit;
using Labels = TankTest.BAL.Translation.Labels;

namespace TankTest.Tests
{
    /// <summary>
    /// frmTransfer (download, clear) in Custom mode against the device stand-in at 127.0.0.1, whose
    /// files are built afresh (stubs/device/setup) before and after each test.
    /// </summary>
    public class TransferTests : IDisposable
    {
        /// <summary>
        /// This is an absolute path on the machine that runs the tests.
        /// </summary>
        private const string DeviceRoot = "/srv/tanktest-device";
        private const string Records = DeviceRoot + "/home/records/";

        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so the device is
        /// rebuilt on both sides of every test.
        /// </summary>
        public TransferTests()
        {
            TestEnvironment.Init();
            ResetDevice();
        }

        public void Dispose()
        {
            ResetDevice();
        }

        internal static string RepoRoot
        {
            get
            {
                // The search climbs from the test binaries to the first parent folder that holds
                // stubs. It never ends if no such folder exists.
                string root = AppDomain.CurrentDomain.BaseDirectory;
                while (!Directory.Exists(Path.Combine(root, "stubs")))
                {
                    root = Path.GetDirectoryName(root);
                }
                return root;
            }
        }

        internal static void ResetDevice()
        {
            // UseShellExecute false starts the script directly; the test fails unless it exits
            // with 0.
            using (Process setup = Process.Start(new ProcessStartInfo(Path.Combine(RepoRoot, "stubs", "device", "setup")) { UseShellExecute = false }))
            {
                setup.WaitForExit();
                Assert.Equal(0, setup.ExitCode);
            }
        }

        /// <summary>Whether the device's program runs (its pid file is there) within 5 s: it is started in the background.</summary>
        internal static bool ProgramRuns()
        {
            string pidFile = DeviceRoot + "/var/run/garralia270app.pid";
            // Up to 50 checks 100 ms apart; the pid file is checked before each sleep, so a
            // running program returns at once.
            for (int i = 0; i < 50 && !File.Exists(pidFile); i++)
            {
                Thread.Sleep(100);
            }
            return File.Exists(pidFile);
        }

        internal static T Find<T>(Form form, string name) where T : Control
        {
            // Find also searches nested controls. A missing name gives an empty array, so [0]
            // throws.
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>Shows the form in Custom mode with the address; the download's clear option as given.</summary>
        private static void SetUp(frmTransfer form, string ip, bool clear = false)
        {
            form.Show();
            // Custom mode must be chosen before the address is typed into its box.
            Find<RadioButton>(form, "btn_Custom").Checked = true;
            Find<TextBox>(form, "txt_ImportIP").Text = ip;
            Find<CheckBox>(form, "chkCleanupAfterDownload").Checked = clear;
        }

        private static void AssertDeviceCleared()
        {
            Assert.Empty(Directory.GetFiles(Records, "*.wav"));
            // After clearing, the device database must match the program's empty device database
            // byte for byte.
            Assert.Equal(Resources.EmptyDeviceDatabase, File.ReadAllBytes(Records + Settings.DeviceDatabaseName));
            Assert.True(ProgramRuns());
        }

        [Fact]
        public void DownloadData_FromTheMainWindow_CopiesRecordsTheDownloadShowsItAndClears()
        {
            string[] deviceFiles = { "rec0001.wav", "rec0002.wav", Settings.DeviceDatabaseName };
            // The device files are read before the download, because clearing removes the records;
            // the copies are later compared with this snapshot.
            byte[][] before = deviceFiles.Select(f => File.ReadAllBytes(Records + f)).ToArray();
            IDownload download = null;
            using (frmMain main = new frmMain(UserConfigController.GetData()))
            {
                main.Show();
                ModalHelper.Run(() => main.mnuDownloadData.PerformClick(), dialog =>
                {
                    frmTransfer form = (frmTransfer)dialog;
                    SetUp(form, "127.0.0.1", true);
                    Find<Button>(form, "btnTransfertDownload").PerformClick();
                    // Download is read inside the answer, while the form is still open.
                    download = form.Download;
                });

                Assert.NotNull(download);
                // The main window must take over the same download object and show its tree.
                Assert.Same(download, main.Download);
                Assert.Equal(new[] { "Tank 1" }, main.TreeNodes.Select(n => n.Name));
            }
            string folder = Path.Combine(Settings.DataFolder, download.FolderName);
            Assert.Equal(before, deviceFiles.Select(f => File.ReadAllBytes(Path.Combine(folder, f))));
            Assert.Equal(4711, download.EquipmentNr);
            // The download must be saved in the list of downloads under its folder name.
            Assert.Contains(DownloadController.GetData(), d => d.FolderName == download.FolderName);
            AssertDeviceCleared();
            // The chosen mode and address are kept.
            Assert.Equal(new object[] { 1, "127.0.0.1" }, new object[] { TankTestReporter.Default.TransfertMode, TankTestReporter.Default.TransfertIP });
        }

        [Fact]
        public void ClearDevice_AfterConfirmation_UploadsTheEmptyDatabaseAndDeletesTheRecords()
        {
            using (frmTransfer form = new frmTransfer { Action = frmTransfer.FormAction.UploadData })
            {
                SetUp(form, "127.0.0.1");
                // The confirmation box is the only modal shown, and clicking its AcceptButton
                // confirms the clear.
                Assert.Equal(new[] { Labels.Transfer_ClearConfirmCaption },
                    ModalHelper.Run(() => Find<Button>(form, "btnTransfertUpload").PerformClick(), box => box.AcceptButton.PerformClick()));
            }
            AssertDeviceCleared();
        }

        [Fact]
        public void Download_WithABadAddressOrNoDevice_ShowsWhyAndTheFormStaysUsable()
        {
            // Each case is an address and the label its message must start with: too few parts, a
            // part the form rejects as too high, and an address where no device answers.
            string[][] cases =
            {
                new[] { "1.2.3", Labels.Transfer_IP_Address_Format_Incorrect },
                new[] { "1.2.3.255", Labels.Transfer_IP_Address_Format_Higher },
                new[] { "127.0.0.2", Labels.NoDeviceDetected }
            };
            using (frmTransfer form = new frmTransfer { Action = frmTransfer.FormAction.DownloadData })
            {
                Button download = Find<Button>(form, "btnTransfertDownload");
                foreach (string[] c in cases)
                {
                    // The same form is reused, so each case also checks that the previous failure
                    // left it usable.
                    SetUp(form, c[0]);
                    string text = null;
                    // Each attempt opens exactly one message box. Its text is kept so it can be
                    // checked against the expected label.
                    Assert.Single(ModalHelper.Run(() => download.PerformClick(), box => text = DeviceTests.MessageText(box)));
                    Assert.StartsWith(c[1], text);
                    Assert.True(download.Enabled);
                    Assert.Null(form.Download);
                }
            }
        }

        /// <summary>
        /// A download that fails a compatibility check, or that cannot be recorded, says why and
        /// leaves the device as it is, though clearing after the download is chosen.
        /// </summary>
        [Fact]
        public void Download_ThatFailsACheckOrIsNotRecorded_SaysWhy_AndDoesNotClearTheDevice()
        {
            string info = DeviceRoot + "/var/lock/garralia270appInfo.xml";
            // Each case breaks the device in one way, then gives the expected box caption and a
            // test for the message text: a database version above the maximum, firmware 0 in the
            // info XML, or an empty DeviceInformation table.
            var cases = new (Action breakDevice, string caption, Func<string, bool> says)[]
            {
                (() => TestData.Execute(Records + Settings.DeviceDatabaseName, "UPDATE PCInformation SET SQLiteVersion = " + (Settings.MaximumDatabaseVersion + 1)),
                    Labels.Transfer_Error_IncompatibilityCaption, t => t.StartsWith(Labels.Transfer_Error_IncompatibilityMsg)),
                (() => File.WriteAllText(info, File.ReadAllText(info).Replace("<Firmware>905</Firmware>", "<Firmware>0</Firmware>")),
                    Labels.Transfer_Error_IncompatibilityCaption, t => t.EndsWith(Labels.Please_Update_Device)),
                (() => TestData.Execute(Records + Settings.DeviceDatabaseName, "DELETE FROM DeviceInformation"),
                    "", t => t == Labels.Transfer_Error_DeviceInfoIsNull)
            };
            foreach (var c in cases)
            {
                // The device is rebuilt so the previous case's break does not carry over.
                ResetDevice();
                c.breakDevice();
                // The file names are taken before the download, so the final check shows nothing
                // was cleared even though clearing is chosen.
                string[] records = Directory.GetFiles(Records);
                using (frmTransfer form = new frmTransfer { Action = frmTransfer.FormAction.DownloadData })
                {
                    SetUp(form, "127.0.0.1", true);
                    string text = null;
                    Assert.Equal(new[] { c.caption },
                        ModalHelper.Run(() => Find<Button>(form, "btnTransfertDownload").PerformClick(), box => text = DeviceTests.MessageText(box)));
                    // The message text is also given to the assertion, so a failure shows what was
                    // actually said.
                    Assert.True(c.says(text), text);
                    Assert.Null(form.Download);
                }
                Assert.Equal(records, Directory.GetFiles(Records));
            }
        }
    }
}
