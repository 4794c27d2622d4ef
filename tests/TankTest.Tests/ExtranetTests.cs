/*
 * Exercises ExtranetProxy against the extranet server named in the settings, and FtpConnection
 * against the FTP server that an update request points to. NewPcb registers a PCB under a
 * GUID-based serial, so runs never collide, and returns the record as LookupPcb reads it back. The
 * device, transmitter, key and calibration tests build on that PCB's id, number and serial. NewId
 * reads a created entity's id from the last XML document of a response. The error test finally
 * redirects two static URL fields of the proxy to a closed port and expects ERROR statuses.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Reflection;
using GARRALIA.FTP;
using GARRALIA.SharedClasses;
using GARRALIA.SharedClasses.Enums;
using WebserviceInterface;
using Xunit;

namespace TankTest.Tests
{
    /// <summary>
    /// ExtranetProxy against the extranet stand-in (stubs/start) at the address of the settings.
    /// </summary>
    public class ExtranetTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every test gets its own proxy.
        /// </summary>
        private readonly ExtranetProxy m_proxy = new ExtranetProxy("", "", "TankTestTests", true);

        public ExtranetTests()
        {
            TestEnvironment.Init();
        }

        private EquipmentInfo NewPcb()
        {
            // The GUID in "N" form is 32 hex digits without dashes, giving a serial the server has
            // not seen before.
            string serial = "S" + Guid.NewGuid().ToString("N");
            Assert.Equal(Result.ResultStatus.OK, m_proxy.CreatePcb(new Pcb { m_pcbSerialId = serial, m_pcbType = 1, m_batchNr = 3, m_batchYear = 2024, m_batchMonth = 5, m_issue = 4 }).status);
            ExtranetResponse lookup = m_proxy.LookupPcb(serial);
            Assert.Equal(ExtranetResponse.Status.OK, lookup.status);
            // Returning the looked-up record gives callers the server-assigned PcbId and PcbNr,
            // which are not read from the create result.
            return (EquipmentInfo)lookup.objects[0];
        }

        private static int NewId(ExtranetResponse response, string entity)
        {
            Assert.Equal(ExtranetResponse.Status.OK, response.status);
            // For entity "device" the XPath is "//device/@id", the id attribute of the first such
            // element in the response's last document; int.Parse throws if it is absent.
            return int.Parse(response.xmlDocs.Last().SelectSingleNode("//" + entity + "/@id").Value);
        }

        [Fact]
        public void PcbDeviceAndTransmitter_CreatedThenLookedUpByNumberAndById()
        {
            EquipmentInfo pcb = NewPcb();
            Assert.True(pcb.PcbId > 0 && pcb.PcbNr > 0);
            // The expected order follows the read-back properties: issue 4, batch 3, year, month
            // 5, matching the values NewPcb sent.
            Assert.Equal(new[] { 4, 3, 2024, 5 }, new[] { pcb.PcbIssue, pcb.BatchNr, pcb.BatchYear, pcb.BatchMonth });
            int deviceId = NewId(m_proxy.CreateDevice(270123, pcb.PcbSerialId, 7, 0, "PO-1"), "device");
            GARRALIA270DeviceInfo device = (GARRALIA270DeviceInfo)m_proxy.LookupDevice(270123, pcb.PcbSerialId).objects[0];
            Assert.Equal(270123, device.p_DeviceNr);
            Assert.Equal(pcb.PcbId, device.p_PcbId);
            Assert.Equal(270123, ((GARRALIA270DeviceInfo)m_proxy.LookupDevice(deviceId).objects[0]).p_DeviceNr);
            // The same PCB with a neighbouring device number must not match.
            Assert.Equal(ExtranetResponse.Status.ERROR, m_proxy.LookupDevice(270124, pcb.PcbSerialId).status);

            EquipmentInfo transmitterPcb = NewPcb();
            int transmitterId = NewId(m_proxy.CreateTransmitter(280456, transmitterPcb.PcbSerialId, 0, 0, null), "transmitter");
            TransmitterInfo transmitter = (TransmitterInfo)m_proxy.LookupTransmitter(280456, transmitterPcb.PcbSerialId).objects[0];
            Assert.Equal(transmitterPcb.PcbId, transmitter.p_PcbId);
            // The lookup by id returns a record readable as device info, carrying the number
            // 280456 created above.
            Assert.Equal(280456, ((GARRALIA270DeviceInfo)m_proxy.LookupTransmitter(transmitterId).objects[0]).p_DeviceNr);
        }

        [Fact]
        public void Key_CreatedConfirmedAndDownloaded()
        {
            EquipmentInfo pcb = NewPcb();
            int deviceId = NewId(m_proxy.CreateDevice(270200, pcb.PcbSerialId, 0, 0, ""), "device");

            Result key = m_proxy.CreateKey(270200, pcb.PcbNr, ExtranetProxy.KeyType.Calibration, new DateTime(2025, 3, 5), new DateTime(2026, 3, 5), "PO-2");

            Assert.Equal(Result.ResultStatus.OK, key.status);
            // The key's file name joins key type, device number and PCB number; its bytes are read
            // as ASCII text.
            string file = System.Text.Encoding.ASCII.GetString(key.files["Calibration_270200_" + pcb.PcbNr + ".garralia270key"]);
            // The key text names the extranet device id, with Calibration given as type=5 and the
            // start date written without leading zeros.
            Assert.Contains("device_id=" + deviceId + " type=5 start=2025-3-5", file);
        }

        [Fact]
        public void CalibrationSavesAndDocument_ReturnNewIds()
        {
            EquipmentInfo pcb = NewPcb();
            Assert.Equal(Result.ResultStatus.OK, m_proxy.LookupSinutestById(900001).status);
            Assert.Equal(Result.ResultStatus.OK, m_proxy.LookupMultimeterById(1).status);
            int sinutestCalibration = m_proxy.CreateSinutestCalibration(1, 1, DateTime.Today, DateTime.Today, "bench").newId;
            CalibrationSession session = new CalibrationSession { p_pcbId = pcb.PcbId, p_sinutestId = 1, p_calibrationStatus = 1 };
            // The new id is written back on the session so the status update and the child records
            // below refer to it.
            session.p_id = m_proxy.CreateDeviceCalibration(session).newId;
            session.p_calibration_vgnd_0db = 1.25f;
            // A status update returns the session's own id instead of a new one.
            Assert.Equal(session.p_id, m_proxy.UpdateDeviceCalibrationStatusCalib(session).newId);
            int value = m_proxy.CreateDeviceCalibrationValue(new CalibrationData { p_sessionId = session.p_id, p_upperFrequency = 20000, p_stage2Amp10dB = 0.5f }).newId;
            int verification = m_proxy.CreateDeviceCalibrationVerification(new VerificationData { m_sessionId = session.p_id, m_finalVerification = true }).newId;
            FunctionalTest test = new FunctionalTest { SessionId = session.p_id };
            test.Results["USB"] = true;
            int functionalTest = m_proxy.CreateDeviceCalibrationFunctionaltest(test).newId;
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[] { 0, 1, 2, 255 });
            // A small binary temp file is uploaded as a calibration document attached to the
            // session.
            int document = m_proxy.CreateDocument(path, ExtranetProxy.DocumentType.Calib, session.p_id).newId;

            int[] ids = { sinutestCalibration, session.p_id, value, verification, functionalTest, document };
            // All six ids must be positive and distinct; the joined list serves as the failure
            // message.
            Assert.True(ids.All(id => id > 0), string.Join(",", ids));
            Assert.Equal(ids.Length, ids.Distinct().Count());
        }

        [Fact]
        public void Contact_Mail_AndLinks()
        {
            Assert.Equal("Workshop", ((ExtranetContact)m_proxy.LookupContact(true).objects[0]).name);
            Result mail = m_proxy.SendMail(new MailMessage("tester@127.0.0.1", "workshop@127.0.0.1", "Report", "Done."));
            Assert.Equal(Result.ResultStatus.OK, mail.status);
            // The response must record the mail with its recipient and subject and give it an id.
            Assert.NotNull(mail.responses[0].SelectSingleNode("//mail[@to='workshop@127.0.0.1' and @subject='Report']/@id"));
            Assert.Equal("http://127.0.0.1:8765/devices/view/5", m_proxy.GetDeviceUrl(5));
        }

        [Fact]
        public void NeverCreated_NotFound_AndUnreachableServer_GivesErrors()
        {
            string serial = "never-" + Guid.NewGuid().ToString("N");
            Assert.Contains("No PCB was found", m_proxy.LookupPcb(serial).message);
            // A missing PCB resolves to id -1, the id that CreateDevice names in its error below.
            Assert.Equal(-1, m_proxy.getPCBIDFromExtranet(serial));
            Assert.Equal(ExtranetResponse.Status.ERROR, m_proxy.LookupTransmitter(-5).status);
            Assert.Equal(Result.ResultStatus.NOK, m_proxy.LookupMultimeterById(4242).status);
            Assert.Contains("pcb -1 does not exist", m_proxy.CreateDevice(270400, serial, 0, 0, "").message);

            // Nothing listens on port 9 of this machine.
            foreach (string field in new[] { "URL_PCB_LOOKUP", "URL_UPDATEREQUEST_SAVE" })
            {
                // The proxy's URLs are private static fields and can only be changed through
                // reflection; only the PCB lookup and update request URLs are redirected, so only
                // those two calls are checked.
                typeof(ExtranetProxy).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "http://127.0.0.1:9/x");
            }
            Assert.Equal(ExtranetResponse.Status.ERROR, m_proxy.LookupPcb("S1").status);
            Assert.Equal(ExtranetResponse.Status.ERROR, m_proxy.CreateUpdateRequest(new SoftwareUpdateRequest()).status);
        }
    }

    /// <summary>
    /// FtpConnection against the FTP stand-in, with the account an update request names (its
    /// downloads are tested through the software and device updates).
    /// </summary>
    public class FtpConnectionTests
    {
        public FtpConnectionTests()
        {
            TestEnvironment.Init();
        }

        [Fact]
        public void DownloadFile_OfAFileNotOnTheServer_FailsWithTheReason()
        {
            // A forced request with empty device info returns update images; the first one
            // supplies the FTP host, account and a remote file path.
            ExtranetResponse response = new ExtranetProxy("", "", "TankTestTests", false).CreateUpdateRequest(new HardwareUpdateRequest { forceUpdate = true, deviceInfo = new GARRALIA270DeviceInfo() });
            UpdateImage image = ((UpdateRequestResponse)response.objects[0]).updateImages[0];
            // Both progress callbacks do nothing.
            FtpConnection ftp = new FtpConnection(value => { }, (min, max, value) => { });
            ftp.SetupFTPParameters(image.ftpHost, image.ftpUserName, image.ftpPassword);

            // ThrowsAny accepts any exception type, so only the message prefix identifies the
            // failure.
            Exception error = Assert.ThrowsAny<Exception>(() => ftp.DownloadFile(image.filePath, Path.Combine(Settings.UpdateFolder, "missing.bin"), "missing.bin"));
            Assert.StartsWith("ERROR:Error Initializing Transfer", error.Message);
        }
    }
}
