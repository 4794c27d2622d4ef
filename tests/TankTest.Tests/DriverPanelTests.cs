/*
 * Tests the USB driver check panel without its background worker. The worker field is set to null
 * through reflection, the private connectionCheckResponse is filled from ConnectionChecker.Check()
 * on the test's thread, and the private ConnectionStatusChanged is invoked directly. The tests
 * then check the status label's text and colour and whether the retry image and install link are
 * visible. Changing the stored response and invoking the handler again walks the panel through its
 * other states. A third test starts the driver setup and checks that the installer file ends up
 * under the user's local application data.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using GARRALIA.SharedClasses.Style;
using Xunit;
using ZalnoVio.Classes;
using ZalnoVio.Enums;
using ZalnoVio.UIControls;

namespace TankTest.Tests
{
    public class DriverPanelTests
    {
        public DriverPanelTests()
        {
            TestEnvironment.Init();
        }

        private static Control Find(Control panel, string name)
        {
            // Searches all nested children and takes the first match; a name that is not found
            // throws IndexOutOfRangeException instead of returning null.
            return panel.Controls.Find(name, true)[0];
        }

        [Fact]
        public void DriverPanel_ShowsDeviceNotFound_UnstableDriver_AndReady()
        {
            // The panel sits on a shown form so that its children report real Visible values; a
            // control whose parent is not shown always reads Visible as false.
            using (Form form = new Form())
            {
                GARRALIA2xxDriverCheckPanel panel = new GARRALIA2xxDriverCheckPanel();
                // The check runs here on the test's thread instead of the panel's worker, whose
                // completion Mono may post to another test's thread.
                typeof(GARRALIA2xxDriverCheckPanel).GetField("m_DriverCheckWorker", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, null);
                form.Controls.Add(panel);
                form.Show();
                Label status = (Label)Find(panel, "lblGARRALIA2xxDriverTestStatus");
                FieldInfo responseField = typeof(GARRALIA2xxDriverCheckPanel).GetField("connectionCheckResponse", BindingFlags.NonPublic | BindingFlags.Instance);
                // The result is stored where the worker would have put it, because the handler
                // reads only this field.
                responseField.SetValue(panel, ZalnoVio.ConnectionChecker.Check());
                MethodInfo statusChanged = typeof(GARRALIA2xxDriverCheckPanel).GetMethod("ConnectionStatusChanged", BindingFlags.NonPublic | BindingFlags.Instance);
                // The handler takes no arguments and reads the stored response, so the field must
                // be set before every invoke.
                statusChanged.Invoke(panel, null);

                // No USB device can be found here (the check itself fails outside Windows).
                Assert.Equal(ZalnoVio.Translation.Labels.DeviceNotFound, status.Text);
                Assert.Equal(Colors.BLUE_MEDIUM, status.ForeColor);
                Assert.True(Find(panel, "pnlImgGARRALIA2xxDriverTestRetry").Visible);
                Assert.False(Find(panel, "lnkGARRALIA2xxDriverInstall").Visible);

                // The stored response object is changed in place, so the next invoke sees the new
                // statuses without storing it again.
                ConnectionCheckResponse response = (ConnectionCheckResponse)responseField.GetValue(panel);
                response.ConnectionStatus = ConnectionStatus.CONNECTED;
                response.DriverStatus = DriverStatus.UNSTABLE_DRIVER;
                statusChanged.Invoke(panel, null);
                // Only the start of the text is checked, so anything the panel appends to the
                // label does not matter.
                Assert.StartsWith(ZalnoVio.Translation.Labels.DriverNotFound, status.Text);
                Assert.Equal(Colors.ALT_RED, status.ForeColor);
                Assert.True(Find(panel, "lnkGARRALIA2xxDriverInstall").Visible);

                response.DriverStatus = DriverStatus.INSTALLED;
                // With the driver installed and the device still connected, the ready text
                // replaces the error and the retry image is hidden.
                statusChanged.Invoke(panel, null);
                Assert.Equal(ZalnoVio.Translation.Labels.DriverAndDeviceReady, status.Text);
                Assert.False(Find(panel, "pnlImgGARRALIA2xxDriverTestRetry").Visible);
            }
        }

        [Fact]
        public void DriverPanel_TabBeforeAndAfterCheck_KeepsShownStatus()
        {
            using (Form form = new Form())
            {
                GARRALIA2xxDriverCheckPanel panel = new GARRALIA2xxDriverCheckPanel();
                typeof(GARRALIA2xxDriverCheckPanel).GetField("m_DriverCheckWorker", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, null);
                form.Controls.Add(panel);
                form.Show();
                Label status = (Label)Find(panel, "lblGARRALIA2xxDriverTestStatus");
                // ProcessDialogKey is protected on Control, so it is called through reflection to
                // send Tab to the panel without a keyboard.
                MethodInfo processDialogKey = typeof(Control).GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance);

                // The check has not ended yet.
                processDialogKey.Invoke(panel, new object[] { Keys.Tab });
                Assert.Equal(ZalnoVio.Translation.Labels.DriverAndDeviceSearching, status.Text);

                typeof(GARRALIA2xxDriverCheckPanel).GetField("connectionCheckResponse", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, ZalnoVio.ConnectionChecker.Check());
                typeof(GARRALIA2xxDriverCheckPanel).GetMethod("ConnectionStatusChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, null);
                processDialogKey.Invoke(panel, new object[] { Keys.Tab });
                // Tab after the check must keep the finished status rather than bring back the
                // searching text.
                Assert.Equal(ZalnoVio.Translation.Labels.DeviceNotFound, status.Text);
                Assert.False(Find(panel, "lnkGARRALIA2xxDriverInstall").Visible);
            }
        }

        [Fact]
        public void DriverSetup_WritesInstallerIntoTheUsersOwnFolder()
        {
            // LocalApplicationData is a per-user folder, so this is where the setup must write the
            // installer.
            string installer = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GARRALIA", "GARRALIA2xxDriverInstaller", "GARRALIA2xxDriverInstaller.exe");

            // The placeholder installer is no program: starting it fails here.
            Assert.Throws<Win32Exception>(() => new ZalnoVio.GARRALIA2xxDriverSetup().Launch());
            Assert.True(File.Exists(installer));
        }
    }
}
