using System;
using System.Windows.Forms;
using GARRALIA.SharedClasses;
using GARRALIA.SharedClasses.Enums;
using MelviVik.GARRALIA270;
using SingletonLogger.Logger;
using Environment = GARRALIA.SharedClasses.Enums.Environment;

namespace MelviVik.GARRALIADevice
{
    /// <summary>
    /// Finds the device at an address (its information file tells its type) and offers its online
    /// update (OnlineMode) on a GARRALIA270UserControl for that address.
    /// </summary>
    public class GARRALIADeviceUserControl : UserControl
    {
        /// <summary>The devices' own addresses on their USB network (GARRALIA2xx, GARRALIA340).</summary>
        private static readonly string[] USB_IPS = { "192.168.200.1", "192.168.210.1" };

        private readonly Environment? m_Environment;
        private GARRALIA270UserControl m_Device;

        /// <summary>appVersion is the caller's; update requests name the program's own version.</summary>
        public GARRALIADeviceUserControl(SoftwareCode softwareCode, Environment? environment, int appVersion = 0)
        {
            m_Environment = environment;
            CurrentConnectedDevice = new GARRALIADeviceInfo { p_DeviceType = DeviceType.None };
        }

        /// <summary>The device found last; its type is None until one is found.</summary>
        public GARRALIADeviceInfo CurrentConnectedDevice { get; private set; }

        public DeviceFamily CurrentConnectedDeviceFamily
        {
            get
            {
                switch (CurrentConnectedDevice.p_DeviceType)
                {
                    case DeviceType.None: case DeviceType.Unknown: return DeviceFamily.None;
                    case DeviceType.GARRALIA340: return DeviceFamily.GARRALIA340;
                    default: return DeviceFamily.GARRALIA2xx;
                }
            }
        }

        public bool TryDetectUSBDevice()
        {
            foreach (string ip in USB_IPS)
            {
                if (TryDetectUSBDevice(ip))
                {
                    return true;
                }
            }
            return false;
        }

        public bool TryDetectUSBDevice(string ip)
        {
            SetDevice(ip);
            try
            {
                GARRALIADeviceInfo device = Online.GetDeviceInfo(ip, "garralia270", true);
                if (device != null)
                {
                    CurrentConnectedDevice = device;
                    return true;
                }
            }
            catch (Exception e)
            {
                Log.Instance.LogMsg("No device at " + ip + ": " + e.Message, Log.Level.INFO);
            }
            return false;
        }

        /// <summary>The online update of the device found last (of the stored address when none was looked for).</summary>
        public OnlineMode Online
        {
            get
            {
                if (m_Device == null)
                {
                    SetDevice("");
                }
                OnlineMode online = (OnlineMode)m_Device.UpdatePanel.Controls[0];
                if (m_Environment.HasValue)
                {
                    online.Environment = m_Environment.Value;
                }
                return online;
            }
        }

        private void SetDevice(string ip)
        {
            m_Device?.Dispose();
            m_Device = new GARRALIA270UserControl(ip, null) { Dock = DockStyle.Fill };
            Controls.Add(m_Device);
        }
    }
}
