using System;
using System.Xml;
using GARRALIA.SharedClasses.Enums;

namespace GARRALIA.SharedClasses
{
    /// <summary>
    /// A device as the update request and the extranet know it.
    /// </summary>
    public class GARRALIADeviceInfo
    {
        public int p_DeviceNr;
        public long p_PcbId;
        public int p_PcbNr;
        public int p_PcbIssue;
        public string p_PcbSerialId;
        public int kernelVersionNo;
        public int fpgaVersionNo;
        public int firmwareVersionNo;
        public int webserviceVersionNo;
        public int ubootVersionNo;
        public SoftwareCode softwareCode = SoftwareCode.GARRALIA;
        public DeviceType p_DeviceType;
        public DateTime? p_CalibrationDueDate;

        public int p_EquipmentNr
        {
            get { return p_DeviceNr; }
            set { p_DeviceNr = value; }
        }

        public int p_FirmwareVersionNo
        {
            get { return firmwareVersionNo; }
            set { firmwareVersionNo = value; }
        }

        public int p_FpgaVersionNo
        {
            get { return fpgaVersionNo; }
            set { fpgaVersionNo = value; }
        }

        public int p_KernelVersionNo
        {
            get { return kernelVersionNo; }
            set { kernelVersionNo = value; }
        }

        /// <summary>
        /// Reads the equipment number and PCB id of the first entity (device or transmitter) of an
        /// extranet lookup answer.
        /// </summary>
        public void LoadFromExtranetXml(XmlDocument _xml)
        {
            XmlNode node = _xml.SelectSingleNode("/response/output/data/*");
            p_DeviceNr = Convert.ToInt32(node.Attributes.GetNamedItem("equipment_no").Value);
            p_PcbId = Convert.ToInt64(node.Attributes.GetNamedItem("pcb_id").Value);
        }
    }

    public class GARRALIA270DeviceInfo : GARRALIADeviceInfo
    {
        public int p_BatchNr;
        public int p_BatchMonth;
        public int p_BatchYear;
    }

    public class TransmitterInfo : GARRALIADeviceInfo
    {
    }

    /// <summary>
    /// A PCB as the extranet stores it.
    /// </summary>
    public class EquipmentInfo
    {
        public long PcbId;
        public string PcbSerialId;
        public int PcbNr;
        public int PcbIssue;
        public int BatchNr;
        public int BatchYear;
        public int BatchMonth;
    }

    /// <summary>
    /// A PCB to be created on the extranet.
    /// </summary>
    public class Pcb
    {
        public string m_pcbSerialId;
        public int m_pcbType;
        public int m_batchNr;
        public int m_batchYear;
        public int m_batchMonth;
        public int m_issue;
    }

    /// <summary>
    /// An extranet contact (the first one of a contact lookup answer).
    /// </summary>
    public class ExtranetContact
    {
        public int id;
        public string name;
        public string email;

        public void LoadFromExtranetXml(XmlDocument _xml)
        {
            XmlNode node = _xml.SelectSingleNode("/response/output/data/contact");
            id = Convert.ToInt32(node.Attributes.GetNamedItem("id").Value);
            name = node.Attributes.GetNamedItem("name").Value;
            email = node.Attributes.GetNamedItem("email").Value;
        }
    }
}
