/*
 * Tests the device side. TransferForm runs a queue of copy, process and command steps.
 * DigitalMessageTransfer reads and writes device, battery, statistics and calibration data,
 * uploads a key and reads the temperature. The constructor resets the device files before every
 * test, so writes made in one test cannot reach the next. Failures are checked against an address
 * with no server and against a local listener that takes the connection and never answers. Each
 * case must end in an exception or a false result and not in a long wait.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using FSM.DotNetSSH.jsch;
using GARRALIA.SharedClasses;
using GARRALIA270CalibrationVerification.Communication.GARRALIA270;
using GARRALIA270CalibrationVerification.Communication.GARRALIA270.Messages;
using MelviVik.GARRALIA270;
using MelviVik.GARRALIA270.Synchronisation;
using Xunit;

namespace TankTest.Tests
{
    /// <summary>
    /// TransferForm (SSH) and DigitalMessageTransfer (DMTP) against the device stand-in
    /// (stubs/start) at 127.0.0.1, whose files are in DeviceRoot, built afresh (stubs/device/setup)
    /// before each test; 127.0.0.2 has no server.
    /// </summary>
    public class DeviceTests
    {
        /// <summary>
        /// Device files sit under this local folder, so tests can read directly what the device
        /// stored.
        /// </summary>
        private const string DeviceRoot = "/srv/tanktest-device";
        private const string NoServer = "127.0.0.2";

        public DeviceTests()
        {
            TestEnvironment.Init();
            TransferTests.ResetDevice();
        }

        private static string Device(string path)
        {
            return DeviceRoot + path;
        }

        /// <summary>
        /// Shows the form modally so it carries out the added tasks, then clears them. p_result is
        /// the outcome the tests assert on.
        /// </summary>
        private static bool Run(TransferForm form)
        {
            form.ShowDialog();
            form.ClearFiles();
            return form.p_result;
        }

        /// <summary>Copies and commands that succeed are tested through the device jobs (TransferTests, DeviceUpdateTests).</summary>
        [Fact]
        public void TransferForm_StopsAtTheFirstFailingStep()
        {
            using (TransferForm form = new TransferForm("127.0.0.1", true, null, null, null))
            {
                // The copy succeeds and the process step fails, so the rm never runs, which is why
                // the copy is still there afterwards.
                form.AddCopyScpTask("/home/static.db", "/home/copy of static.db");
                // Stopping a program that does not run fails, and so does the run.
                form.AddProcessScp("nothing");
                form.AddCommand("rm '/home/copy of static.db'");
                Assert.False(Run(form));
                Assert.True(form.FileExistsOnLinux("/home/copy of static.db"));
                // A file that was never there must read as false, so the check cannot simply
                // return true.
                Assert.False(form.FileExistsOnLinux("/home/none.bin"));
            }
        }

        [Fact]
        public void TransferForm_WithoutServer_FailsAtOnce()
        {
            // The stopwatch bounds the whole test: both the direct check and the queued download
            // must fail within 10 seconds.
            Stopwatch watch = Stopwatch.StartNew();
            using (TransferForm form = new TransferForm(NoServer, true, null, null, null))
            {
                // Called directly, the existence check throws JSchException. The same failure
                // inside the task queue only makes the run return false.
                Assert.Throws<JSchException>(() => form.FileExistsOnLinux("/home/static.db"));
                form.AddDownloadScpFile(Path.Combine(Settings.UpdateFolder, "static.db"), "/home/static.db");
                Assert.False(Run(form));
            }
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10));
        }

        [Fact]
        public void DigitalMessageTransfer_ReadsAndWritesTheDeviceData()
        {
            DigitalMessageTransfer dmt = new DigitalMessageTransfer("127.0.0.1");

            GARRALIA270DeviceInfo info = null;
            // info starts null and is filled through ref.
            dmt.ReadDeviceInformation(ref info);
            Assert.Equal(new[] { 12, 4711, 2, 3, 5, 24 }, new[] { info.p_PcbNr, info.p_DeviceNr, info.p_PcbIssue, info.p_BatchNr, info.p_BatchMonth, info.p_BatchYear });
            Assert.Equal(0xABCDEF01L, info.p_PcbId);
            // Only some fields change. The read that follows shows the new values were stored and
            // PcbNr was kept.
            info.p_DeviceNr = 270042;
            info.p_BatchNr = 7;
            dmt.WriteDeviceInformation(info);
            GARRALIA270DeviceInfo read = null;
            dmt.ReadDeviceInformation(ref read);
            Assert.Equal(new[] { 12, 270042, 7 }, new[] { read.p_PcbNr, read.p_DeviceNr, read.p_BatchNr });

            BatteryInfo battery = new BatteryInfo();
            dmt.ReadBatteryInformation(battery);
            Assert.Equal(new[] { 880011L, 2, 2600 }, new[] { battery.p_serialNr, battery.p_version, battery.p_capacity });
            // The write uses a new BatteryInfo, and the reread goes into the earlier object, so
            // each checked field must come from the device.
            dmt.WriteBatteryInformation(new BatteryInfo { p_serialNr = 0x12345678, p_version = 3, p_capacity = 3100 });
            dmt.ReadBatteryInformation(battery);
            Assert.Equal(new[] { 0x12345678L, 3, 3100 }, new[] { battery.p_serialNr, battery.p_version, battery.p_capacity });

            StatisticsInfo statistics = new StatisticsInfo();
            dmt.ReadStatisticsInformation(ref statistics);
            Assert.Equal(new[] { 16, 120, 5400, 37 }, new[] { statistics.p_signature, statistics.p_bootup, statistics.p_uptime, statistics.p_nrMeasurements });
            // The written StatisticsInfo leaves p_signature unset. Only boot count, uptime and
            // measurement count are checked afterwards.
            dmt.WriteStatisticsInformation(new StatisticsInfo { p_bootup = 121, p_uptime = 197121, p_nrMeasurements = 38 });
            dmt.ReadStatisticsInformation(ref statistics);
            Assert.Equal(new[] { 121, 197121, 38 }, new[] { statistics.p_bootup, statistics.p_uptime, statistics.p_nrMeasurements });

            // p_upperFrequency is set before this read, and it returns stage1Ch1Amp0dB as 1.0. In
            // the later read it is left unset, and the same field reads 0 beside the 4.25 written
            // there.
            CalibrationData band = new CalibrationData { p_upperFrequency = 20000 };
            dmt.ReadCompensationInformation(ref band);
            Assert.Equal(new[] { 1.0f, 1.13f, 0.5f }, new[] { band.p_stage1Ch1Amp0dB, band.p_stage3Amp30dB, band.p_mixer });
            Assert.Equal(new[] { 300, 310 }, new[] { band.p_pot1, band.p_pot2 });
            Assert.Equal(new DateTime(2025, 1, 1), band.p_current_calibration);
            band.p_stage2Amp10dB = 2.5f;
            band.p_mixer = 0.75f;
            band.p_next_calibration = new DateTime(2027, 6, 1);
            dmt.WriteCompensationInformation(band);
            CalibrationData bandRead = new CalibrationData { p_upperFrequency = 20000 };
            dmt.ReadCompensationInformation(ref bandRead);
            Assert.Equal(new[] { 2.5f, 0.75f }, new[] { bandRead.p_stage2Amp10dB, bandRead.p_mixer });
            Assert.Equal(new DateTime(2027, 6, 1), bandRead.p_next_calibration);

            CalibrationData amplifiers = new CalibrationData { p_stage3Amp30dB = 4.25f };
            dmt.WriteCompensationInformation(amplifiers);
            CalibrationData amplifiersRead = new CalibrationData();
            dmt.ReadCompensationInformation(ref amplifiersRead);
            Assert.Equal(new[] { 17f, 4.25f, 0f }, new[] { amplifiersRead.p_signature, amplifiersRead.p_stage3Amp30dB, amplifiersRead.p_stage1Ch1Amp0dB });

            string message = "";
            int code = -1;
            // message and code are outputs. code starts at -1, so the 0 asserted afterwards must
            // come from the call.
            dmt.UploadKey(new byte[] { 1, 2, 3, 4, 5 }, ref message, ref code);
            Assert.Equal(0, code);
            Assert.Equal("Key stored (5 bytes)", message);
            // The key bytes must reach the device's key file unchanged, and the file is read here
            // under DeviceRoot.
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, File.ReadAllBytes(Device("/var/dmtp/key.bin")));

            float temperature;
            dmt.ReadTemperature(out temperature);
            Assert.Equal(23.5f, temperature);
        }

        [Fact]
        public void DigitalMessageTransfer_WithoutServer_Fails()
        {
            // Every call opens its connection the same way (OpenConnection).
            DigitalMessageTransfer dmt = new DigitalMessageTransfer(NoServer);
            GARRALIA270DeviceInfo info = null;
            // Assert.Throws requires exactly Exception and not a subclass, and the message must
            // start with the connection text.
            Assert.StartsWith("Could not connect to GARRALIA270", Assert.Throws<Exception>(() => dmt.ReadDeviceInformation(ref info)).Message);
        }

        [Fact]
        public void DigitalMessageTransfer_DeviceThatDoesNotAnswer_FailsAndClosesTheConnection()
        {
            // A device at 127.0.0.3 that takes the connection and never answers.
            TcpListener silent = new TcpListener(IPAddress.Parse("127.0.0.3"), 3491);
            // The listener is started before any call, so the connection is accepted at the TCP
            // level and then left without an answer.
            silent.Start();
            try
            {
                DigitalMessageTransfer dmt = new DigitalMessageTransfer("127.0.0.3");
                // The accept is started before the call, so its socket can be checked once the
                // call has failed.
                Task<Socket> accepted = silent.AcceptSocketAsync();
                Assert.Throws<Exception>(() => dmt.StoreBatteryChargeParameters(null));
                // The call must fail and also close its side. IsClosedByPeer is true only on a
                // clean end of stream.
                Assert.True(IsClosedByPeer(accepted.Result));

                // A queued read goes through ReadParameterQueue, which makes a connection of its
                // own, hence a second accept.
                dmt.AddReadParameterRequest(0, 22);
                accepted = silent.AcceptSocketAsync();
                Assert.Throws<Exception>(() => dmt.ReadParameterQueue());
                Assert.True(IsClosedByPeer(accepted.Result));
            }
            finally
            {
                // Stopping in finally frees the listening address even when an assertion fails.
                silent.Stop();
            }
        }

        /// <summary>Whether the peer closed the connection within 3 s (what it sent is skipped).</summary>
        private static bool IsClosedByPeer(Socket socket)
        {
            using (socket)
            {
                // A receive that waits longer than 3000 ms throws SocketException, which counts as
                // not closed.
                socket.ReceiveTimeout = 3000;
                byte[] buffer = new byte[256];
                try
                {
                    // Receive returns 0 only at end of stream. Any bytes sent before that are read
                    // and dropped.
                    while (socket.Receive(buffer) > 0)
                    {
                    }
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            }
        }

        [Fact]
        public void OnlineMode_KeyBitButton_ShowsBit20OfTheDevice()
        {
            using (GARRALIA270UserControl control = new GARRALIA270UserControl("127.0.0.1", null))
            {
                // The online panel is the first control of UpdatePanel.
                OnlineMode online = (OnlineMode)control.UpdatePanel.Controls[0];
                string text = null;
                // Run returns the captions of the message boxes shown during the click. Exactly
                // one must appear, and its text must be True.
                List<string> captions = ModalHelper.Run(() => ((Button)online.Controls["button1"]).PerformClick(), box => text = MessageText(box));
                Assert.Equal(new[] { "Webservice key enabled" }, captions);
                Assert.Equal("True", text);
            }
        }

        /// <summary>The text of a message box form (Mono keeps it in a field).</summary>
        internal static string MessageText(Form box)
        {
            // ?. yields null when the field does not exist, so the text then reads as null rather
            // than throwing.
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box);
        }
    }
}
