using System;
using System.IO;
using GARRALIA.SharedClasses;
using GARRALIA.SharedClasses.Enums;
using MelviVik.Business;
using MelviVik.GARRALIA270.Synchronisation;

namespace MelviVik.GARRALIA270
{
    public partial class OnlineMode
    {
        /// <summary>The caller's name of the device database; the update checks the version of /home/static.db.</summary>
        public string FileNameOfDbToCheckVersionOf { get; set; }

        /// <summary>The caller's licence; the update request reads the licence file (CustomLicenseFilePath).</summary>
        public long p_LicenseSerialNo { get; set; }

        public long p_LicenseNo { get; set; }

        /// <summary>
        /// Updates the device (UpdateDevice()); the request names this program's version and the
        /// device's own information, of which appVersion and family are the caller's view.
        /// </summary>
        public bool UpdateDevice(int appVersion, DeviceFamily family)
        {
            return UpdateDevice();
        }

        /// <summary>
        /// The device's information file (/var/lock/[app]appInfo.xml) read over SSH from ip into
        /// the dynamic update folder; null when the device has none or it cannot be copied. Throws
        /// when no device answers at ip.
        /// </summary>
        public GARRALIADeviceInfo GetDeviceInfo(string ip, string app, bool silent)
        {
            TransferForm form = new TransferForm(ip, silent, this.main.sshCp_OnTransferStart, this.main.sshCp_OnTransferProgress, this.main.sshCp_OnTransferEnd);
            string deviceInfoFile = "/var/lock/" + app + "appInfo.xml";
            if (!form.FileExistsOnLinux(deviceInfoFile))
            {
                return null;
            }
            form.AddDownloadScpFile(Path.Combine(BusinessLogic.p_DynamicUpdateFolder, "device.xml"), deviceInfoFile);
            form.ShowDialog();
            if (!form.p_result)
            {
                return null;
            }

            XML.XMLDeviceInfo deviceInfo = new XML.XMLDeviceInfo();
            deviceInfo.OpenDocument();
            deviceInfo.LoadDeviceInfo();
            DeviceType deviceType;
            return new GARRALIADeviceInfo
            {
                p_DeviceType = Enum.TryParse(deviceInfo.p_deviceType, out deviceType) ? deviceType : DeviceType.Unknown,
                p_EquipmentNr = Convert.ToInt32(deviceInfo.p_eqNr),
                p_PcbId = Convert.ToInt64(deviceInfo.p_PCBId),
                p_PcbNr = Convert.ToInt32(deviceInfo.p_PCBNr),
                p_PcbIssue = Convert.ToInt32(deviceInfo.p_PCBIssue),
                p_FirmwareVersionNo = Convert.ToInt32(deviceInfo.p_firmwareVersion),
                p_FpgaVersionNo = Convert.ToInt32(deviceInfo.p_fpgaVersion),
                p_KernelVersionNo = Convert.ToInt32(deviceInfo.p_kernelVersion)
            };
        }
    }
}
