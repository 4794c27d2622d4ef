/*
 * Tests how the program starts and what it stores: the licence dialog and licence check, the main
 * window's menus, the user configuration in the database, the XML application configuration, and
 * the file logger. Each test runs against the temporary folders that TestEnvironment sets up.
 * Modal dialogs are filled in and closed by ModalHelper, so no test waits for a person. Several
 * results are read back through a second path, such as raw XML, the proxy or a new reader
 * instance, so they come from what was written and not from objects still in memory.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TankTest.BAL;
using TankTest.Common;
using TankTest.Common.Interfaces;
using TankTest.DAL;
using TankTest.License;
using TankTest.Shared;
using TankTest.XML;
using Xunit;
using Logger = SingletonLogger.Logger;

namespace TankTest.Tests
{
    public class StartTests
    {
        public StartTests()
        {
            TestEnvironment.Init();
        }

        [Fact]
        public void LicenceDialog_StoresTheDataEntered_AndTheCheckStillRefuses()
        {
            // The licence file is deleted so the dialog starts with nothing stored.
            File.Delete(Settings.LicenseFilePath);
            DialogResult result = DialogResult.None;
            using (LicenceForm form = new LicenceForm())
            {
                // The language list is shown, which also tests that the dialog can be used in this
                // layout.
                form.ShowLanguageList = true;
                ModalHelper.Run(() => result = form.ShowDialog(), dialog =>
                {
                    LicenceForm licenceForm = (LicenceForm)dialog;
                    licenceForm.txtSerial.Text = "123456";
                    licenceForm.txtUsername.Text = "Tester";
                    licenceForm.txtCompany.Text = "Tank Co";
                    // An empty update licence is part of what the test covers.
                    licenceForm.txtUpdateLicense.Text = "";
                    licenceForm.btnOK.PerformClick();
                });
            }

            Assert.Equal(DialogResult.OK, result);
            XmlDocument stored = new XmlDocument();
            stored.Load(Settings.LicenseFilePath);
            // The serial is found by its full path under the configuration root; the other values
            // are found by their element name anywhere in the file.
            Assert.Equal("123456", stored.SelectSingleNode("/GARRALIA270TankTestReporterConfiguration/LicenseParameters/Serial").InnerText);
            Assert.Equal("Tester", stored.SelectSingleNode("//LicenseParameters/Username").InnerText);
            Assert.Equal("Tank Co", stored.SelectSingleNode("//LicenseParameters/Company").InnerText);
            // The stored hardware code must be the one worked out for this machine.
            Assert.Equal(LicenseLogic.GetHardwareCode(), stored.SelectSingleNode("//LicenseParameters/HardwareCode").InnerText);

            LicenseLogic licenseLogic = new LicenseLogic();
            // CheckForValidLicence reads the file into LicenseLogic's static fields, and
            // CheckActiveLicence still returns false for this data.
            licenseLogic.CheckForValidLicence();
            Assert.False(licenseLogic.CheckActiveLicence());
            Assert.Equal(123456L, LicenseLogic.p_Serial);
            // An empty update licence reads as no number, so Convert.ToInt64 gives 0, not an error.
            Assert.Null(LicenseLogic.p_UpdateLicenceNumber);
        }

        [Fact]
        public void LicenceDialog_Cancel_StoresNothing()
        {
            File.Delete(Settings.LicenseFilePath);
            DialogResult result = DialogResult.None;
            using (LicenceForm form = new LicenceForm())
            {
                ModalHelper.Run(() => result = form.ShowDialog(), dialog =>
                {
                    ((LicenceForm)dialog).txtSerial.Text = "999";
                    ((LicenceForm)dialog).btnCancel.PerformClick();
                });
            }

            Assert.Equal(DialogResult.Cancel, result);
            // p_Serial is static and must stay 0, so the 999 typed before Cancel reaches neither
            // the field nor the file.
            Assert.Equal(0L, LicenseLogic.p_Serial);
            // ReadAllText throws if the file is missing, so this also requires that a licence file
            // exists after Cancel.
            Assert.DoesNotContain("999", File.ReadAllText(Settings.LicenseFilePath));
        }

        [Fact]
        public void MainWindow_ShowsAndOpensTheLicenceDialog()
        {
            IUserConfig userConfig = UserConfigController.GetData();
            using (frmMain form = new frmMain(userConfig))
            {
                form.Show();
                Assert.True(form.Visible);
                // No answer is given, so Run only records the caption and closes the Licence
                // dialog.
                var captions = ModalHelper.Run(() => form.mnuLicence.PerformClick());
                Assert.Equal(new[] { "Licence" }, captions);
                // Exit must hide the main window.
                form.mnuExit.PerformClick();
                Assert.False(form.Visible);
            }
        }

        [Fact]
        public void UserConfig_DefaultsSaveAndReload()
        {
            // With the database deleted, GetData has to start from the defaults.
            File.Delete(Settings.DatabasePath);

            IUserConfig defaults = UserConfigController.GetData();
            Assert.Equal("en-US", defaults.UICulture);
            Assert.Equal(-1, defaults.NextReportNum);
            Assert.Equal(Environment.UserName, defaults.WindowsUser);
            // The proxy, which reads the data directly, must return a record after the first read.
            Assert.NotNull(UserConfigProxy.GetData());

            defaults.UICulture = "fr";
            defaults.NextReportNum = 7;
            UserConfigController.Save(defaults);
            IUserConfig reloaded = UserConfigController.GetData();
            Assert.Equal("fr", reloaded.UICulture);
            Assert.Equal(7, reloaded.NextReportNum);

            // The proxy gets back the null that was stored, while the controller reports "en". The
            // value after the reset is therefore "en", not the "en-US" of a new database.
            reloaded.UICulture = null;
            UserConfigController.Save(reloaded);
            Assert.Null(UserConfigProxy.GetData().UICulture);
            Assert.Equal("en", UserConfigController.GetData().UICulture);
        }

        [Fact]
        public void AppConfig_StoreAndLoad_AndAFreshFileMissesItsValues()
        {
            // A unique file name means no earlier run has left values in it.
            string file = Path.Combine(Settings.RootFolder, "AppConfig-" + Guid.NewGuid().ToString("N") + ".xml");
            XMLAppConfig xmlAppConfig = new XMLAppConfig(file);
            AppConfig empty = new AppConfig();
            // The first load on a new file fails, with the message for the missing unit.
            Exception missing = Assert.Throws<Exception>(() => xmlAppConfig.LoadApplicationParameters(ref empty));
            Assert.Equal("unit not found into config file", missing.Message);

            xmlAppConfig.StoreApplicationParameters(new AppConfig { p_unit = "mm", p_dateFormat = "dd/MM/yyyy", p_timeFormat = "HH:mm", p_language = "nl" });

            AppConfig loaded = new AppConfig();
            // A second XMLAppConfig reads the values back, so they must come from the file.
            new XMLAppConfig(file).LoadApplicationParameters(ref loaded);
            Assert.Equal("mm", loaded.p_unit);
            Assert.Equal("dd/MM/yyyy", loaded.p_dateFormat);
            Assert.Equal("HH:mm", loaded.p_timeFormat);
            Assert.Equal("nl", loaded.p_language);
            XmlDocument stored = new XmlDocument();
            stored.Load(file);
            // The unit is stored as an element under the TankTestReporter section of the
            // configuration root.
            Assert.Equal("mm", stored.SelectSingleNode("/GARRALIA270TankTestReporterConfiguration/TankTestReporter/Unit").InnerText);
        }

        [Fact]
        public void FileLogger_WritesTheMessage_AndLogExceptionWritesTheBlock()
        {
            string folder = Path.Combine(Settings.RootFolder, "Logs-" + Guid.NewGuid().ToString("N"));
            // Each run logs into a folder of its own, so the file holds only this test's lines.
            Logger.FileLogger fileLogger = new Logger.FileLogger(folder);
            Logger.Log.Instance.RegisterObserver(fileLogger);
            Logger.Log.Instance.LogMsg("plain message", Logger.Log.Level.WAR);
            LogHelpers.LogException("Opening a download", new InvalidOperationException("outer", new ArgumentException("inner")));
            // The file is read only after Terminate, and the assertions rely on every message
            // having been written by then.
            Logger.Log.Instance.Terminate();

            string text = File.ReadAllText(Path.Combine(folder, fileLogger.p_FileName));
            Assert.Contains("[Warning] plain message", text);
            Assert.Contains("[Critical]", text);
            // LogException writes a block with the Critical level, the outer and inner messages,
            // the action and the product version.
            Assert.Contains("UNHANDLED EXCEPTION: outer", text);
            Assert.Contains(" - INNER EXCEPTION: inner", text);
            Assert.Contains(" - ACTION: Opening a download", text);
            Assert.Contains(" - PRODUCT VERSION: TankTest Reporter v.1.0.0.0", text);
        }
    }
}
