namespace MelviVik.XML
{
    using System.IO;
    using MelviVik.Business;
    using XML = TankTest.XML.XML;

    /// <summary>
    /// The device information file as read from the device (/var/lock/garralia270appInfo.xml) into
    /// the dynamic update folder: a root element with the sections Device (DeviceType, EquipmentNr,
    /// PcbId, PcbNr, PcbIssue) and Versions (Info, Firmware, Fpga, Kernel, Webservice).
    /// </summary>
    internal class XMLDeviceInfo : XML
    {
        public string p_deviceType;
        public string p_eqNr;
        public string p_PCBId;
        public string p_PCBNr;
        public string p_PCBIssue;
        public string p_infoVersion;
        public string p_firmwareVersion;
        public string p_fpgaVersion;
        public string p_kernelVersion;
        public string p_webserviceVersion;

        public XMLDeviceInfo()
            : base(Path.Combine(BusinessLogic.p_DynamicUpdateFolder, "device.xml"))
        {
        }

        public void LoadDeviceInfo()
        {
            p_deviceType = ReadSubElement("Device", "DeviceType");
            p_eqNr = ReadSubElement("Device", "EquipmentNr");
            p_PCBId = ReadSubElement("Device", "PcbId");
            p_PCBNr = ReadSubElement("Device", "PcbNr");
            p_PCBIssue = ReadSubElement("Device", "PcbIssue");
            p_infoVersion = ReadSubElement("Versions", "Info");
            p_firmwareVersion = ReadSubElement("Versions", "Firmware");
            p_fpgaVersion = ReadSubElement("Versions", "Fpga");
            p_kernelVersion = ReadSubElement("Versions", "Kernel");
            p_webserviceVersion = ReadSubElement("Versions", "Webservice");
        }
    }
}
