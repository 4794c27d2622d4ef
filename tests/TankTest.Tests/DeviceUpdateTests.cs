using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using MelviVik.GARRALIA270;
using TankTest.Forms;
using Xunit;
using static TankTest.Tests.TransferTests;

namespace TankTest.Tests
{
    /// <summary>
    /// frmGARRALIA270Update in Custom mode: the device stand-in at 127.0.0.1 (built afresh before
    /// and after each test) updated from the images of the extranet and FTP stand-ins
    /// (stubs/ftp/images).
    /// </summary>
    public class DeviceUpdateTests : IDisposable
    {
        /// <summary>
        /// Local folder holding the device's file system; device paths such as "/home/static.db"
        /// are appended to it, so they must begin with a slash.
        /// </summary>
        private const string DeviceRoot = "/srv/tanktest-device";
        /// <summary>
        /// Read once from the main assembly's resources, so the checks follow the text the form
        /// itself shows; it is matched with StartsWith, so anything after it in the status is not
        /// checked.
        /// </summary>
        private static readonly string Completed = new ResourceManager("MelviVik.GARRALIA270.DeviceStrings", typeof(frmMain).Assembly).GetString("z_msgUpdateCompletedRestart");

        public DeviceUpdateTests()
        {
            TestEnvironment.Init();
            // Resetting here and again in Dispose keeps one test's changes, such as counted reboot
            // log lines, from reaching the next test.
            ResetDevice();
        }

        public void Dispose()
        {
            ResetDevice();
        }

        private static byte[] Image(string path)
        {
            // The path is relative to the PROD image tree; for example, "KERNEL/907/uImage" reads
            // that file under stubs/ftp/images in the repository root.
            return File.ReadAllBytes(Path.Combine(RepoRoot, "stubs", "ftp", "images", "GARRALIA", "PROD", path));
        }

        private static byte[] Device(string path)
        {
            // Plain concatenation, not Path.Combine: a rooted second path like "/home/static.db"
            // would make Path.Combine drop DeviceRoot.
            return File.ReadAllBytes(DeviceRoot + path);
        }

        /// <summary>
        /// Runs an update of the device at ip, forced or not, answering the database question (asked
        /// only when dbAnswer is given) with that button; returns the status shown.
        /// </summary>
        private static string Update(frmGARRALIA270Update form, string ip, bool force, string dbAnswer = null)
        {
            Button update = SetUp(form, ip, force);
            // The answer callback runs for each modal box; if a box appeared while dbAnswer is
            // null, no button text would equal null and Single would throw. Replace strips
            // mnemonic ampersands such as "&Yes".
            List<string> asked = ModalHelper.Run(() => update.PerformClick(),
                box => box.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == dbAnswer).PerformClick());
            // The database question must be asked exactly when an answer was supplied, and must be
            // the only box.
            Assert.Equal(dbAnswer == null ? new string[0] : new[] { "Update device database?" }, asked);
            return Status(form);
        }

        /// <summary>Shows the form in Custom mode with the address, forced or not; returns its update button.</summary>
        private static Button SetUp(frmGARRALIA270Update form, string ip, bool force)
        {
            form.Show();
            Find<RadioButton>(form, "btn_Custom").Checked = true;
            Find<TextBox>(form, "txt_ImportIP").Text = ip;
            Find<CheckBox>(form, "chkForceUpdate").Checked = force;
            return Find<Button>(form, "btnUpdate");
        }

        /// <summary>The status after an update, the form usable again.</summary>
        private static string Status(frmGARRALIA270Update form)
        {
            // An enabled button and a full progress bar show the update ran to its end, whatever
            // outcome the label reports, including the no-device case.
            Assert.True(Find<Button>(form, "btnUpdate").Enabled);
            Assert.Equal(100, Find<ProgressBar>(form, "progressBarSync").Value);
            return Find<Control>(form, "lbl_Status").Text;
        }

        [Fact]
        public void UpdateDevice_FromTheMainWindow_SendsNewerImages_ThenNothingNewer_AndForcedAllAgain()
        {
            List<string> status = new List<string>();
            using (frmMain main = new frmMain(BAL.UserConfigController.GetData()))
            {
                main.Show();
                // The menu opens the update form modally and the callback receives it, so SetUp,
                // the click and Status all happen while that dialog is open.
                ModalHelper.Run(() => main.mnuUpdateDevice.PerformClick(), dialog =>
                {
                    frmGARRALIA270Update form = (frmGARRALIA270Update)dialog;
                    // Opened from the main window, the form starts in Online mode; SetUp then
                    // switches it to Custom.
                    Assert.Equal(frmGARRALIA270Update.ModeEnum.Online, form.Mode);
                    SetUp(form, "127.0.0.1", false).PerformClick();
                    status.Add(Status(form));
                });
            }
            // The first run is not forced, so only newer images are sent: firmware 906, FPGA 380
            // and kernel 907, followed by a single reboot.
            Assert.StartsWith(Completed, status[0]);
            Assert.Equal(Image("FIRMWARE/906/garralia270app"), Device("/home/garralia270app"));
            Assert.Equal(Image("FPGA/380/garralia270.bit"), Device("/uboot/garralia270.bit"));
            Assert.Equal(Image("KERNEL/907/uImage"), Device("/uboot/uImage"));
            Assert.Single(File.ReadAllLines(DeviceRoot + "/var/log/reboots"));
            Assert.True(ProgramRuns());
            // The device info file now reports firmware 906, which is why the next unforced run
            // finds nothing newer.
            Assert.Contains("<Firmware>906</Firmware>", File.ReadAllText(DeviceRoot + "/var/lock/garralia270appInfo.xml"));

            using (frmGARRALIA270Update form = new frmGARRALIA270Update(frmGARRALIA270Update.ModeEnum.Online))
            {
                Assert.EndsWith("is up to date.", Update(form, "127.0.0.1", false));
                // A forced run resends the images and asks about the database; answering Yes also
                // sends DB/1/static.db.
                Assert.StartsWith(Completed, Update(form, "127.0.0.1", true, "Yes"));
            }
            Assert.Equal(Image("DB/1/static.db"), Device("/home/static.db"));
            Assert.Equal(Image("FIRMWARE/906/garralia270app"), Device("/home/garralia270app"));
            // The unforced run adds nothing, while the forced one adds a second reboot line and
            // one webservice log line.
            Assert.Single(File.ReadAllLines(DeviceRoot + "/var/log/webservice"));
            Assert.Equal(2, File.ReadAllLines(DeviceRoot + "/var/log/reboots").Length);
            Assert.True(ProgramRuns());
        }

        /// <summary>
        /// The update of a device without its information file takes the built-in versions; the
        /// address it stored is the next control's; a flash test after the restart reboots nothing.
        /// </summary>
        [Fact]
        public void OnlineMode_WithoutDeviceInfoFile_Updates_ThenKeepsTheAddress_AndDoesNotRebootAgain()
        {
            File.Delete(DeviceRoot + "/var/lock/garralia270appInfo.xml");
            using (GARRALIA270UserControl control = new GARRALIA270UserControl("127.0.0.1", null))
            {
                // The update panel's first child is the online-mode control that does the actual
                // work.
                OnlineMode online = (OnlineMode)control.UpdatePanel.Controls[0];
                // As the update form sets it.
                online.ShowMessageBoxes = false;
                online.IgnoreInvalidLicense = true;
                online.CustomLicenseFilePath = Settings.LicenseFilePath;
                online.p_DelegateUpdateProgressBar = value => { };
                // With the info file deleted, the update still succeeds and installs kernel 907
                // with one reboot.
                Assert.True(online.UpdateDevice());
                Assert.Equal(Image("KERNEL/907/uImage"), Device("/uboot/uImage"));
                Assert.Single(File.ReadAllLines(DeviceRoot + "/var/log/reboots"));

                File.WriteAllBytes(Path.Combine(Settings.UpdateFolder, "firmware.garralia270"), new byte[] { 1, 2, 3 });
                // Flashing a firmware file after the update adds no reboot line, so the count
                // stays at one.
                Assert.True(online.TestFlash(1));
                Assert.Single(File.ReadAllLines(DeviceRoot + "/var/log/reboots"));
            }
            Assert.True(ProgramRuns());

            using (GARRALIA270UserControl control = new GARRALIA270UserControl("", null))
            {
                // Built with an empty address, the control picks up the address stored by the
                // update above.
                control.ValidateIPAddress();
                Assert.Equal("127.0.0.1", control.ipAddress);
            }
        }

        [Fact]
        public void Update_NoToTheDatabaseKeepsTheDevice_AndWithoutDeviceSaysSo()
        {
            byte[] db = Device("/home/static.db");
            byte[] firmware = Device("/home/garralia270app");
            using (frmGARRALIA270Update form = new frmGARRALIA270Update(frmGARRALIA270Update.ModeEnum.Online))
            {
                // Answering No to the database question skips the whole update, so the device
                // files checked below are unchanged.
                Assert.Equal("Device update skipped.", Update(form, "127.0.0.1", true, "No").Trim());
                Assert.Equal(BAL.Translation.Labels.NoDeviceDetected, Update(form, "127.0.0.2", false));
            }
            Assert.Equal(db, Device("/home/static.db"));
            Assert.Equal(firmware, Device("/home/garralia270app"));
        }
    }
}
