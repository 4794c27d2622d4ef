using System;
using System.Security.Cryptography;
using System.Text;
using TankTest.XML;

namespace TankTest.License
{
    /// <summary>
    /// Loads the licence file and tells whether it holds an active licence. The constructor loads
    /// the file and fills p_Serial and p_UpdateLicenceNumber.
    /// </summary>
    public class LicenseLogic
    {
        private readonly XMLLicenseInfo m_xmlLicenseInfo;
        private LicenseInfo m_licenseInfo;

        public LicenseLogic()
            : this(Settings.LicenseFilePath)
        {
        }

        public LicenseLogic(string licenseFilePath)
        {
            m_xmlLicenseInfo = new XMLLicenseInfo(licenseFilePath);
            Load();
        }

        /// <summary>The stored serial number, or 0 when none is stored.</summary>
        public static long p_Serial { get; private set; }

        /// <summary>The stored update licence number, or null when none (or no number) is stored.</summary>
        public static string p_UpdateLicenceNumber { get; private set; }

        public LicenseInfo p_LicenseInfo
        {
            get { return m_licenseInfo; }
        }

        /// <summary>
        /// A code of this machine that a licence is bound to.
        /// </summary>
        public static string GetHardwareCode()
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(System.Environment.MachineName + "|" + System.Environment.ProcessorCount));
                return BitConverter.ToString(hash, 0, 8).Replace("-", "");
            }
        }

        private void Load()
        {
            LicenseInfo li = new LicenseInfo();
            m_xmlLicenseInfo.OpenDocument();
            m_xmlLicenseInfo.LoadLicenceParameters(ref li);
            m_xmlLicenseInfo.LoadUpdateLicenceParameters(ref li);
            m_licenseInfo = li;

            long serial;
            p_Serial = long.TryParse(li.p_SerialNr, out serial) ? serial : 0;
            long updateLicence;
            p_UpdateLicenceNumber = long.TryParse(li.p_UpdateLicenseNr, out updateLicence) ? li.p_UpdateLicenseNr : null;
        }

        /// <summary>
        /// Reads the licence file again and checks it. The rule that makes a serial valid for a
        /// hardware code is the maker's and is not part of this program, so no stored serial
        /// makes the licence active.
        /// </summary>
        public void CheckForValidLicence()
        {
            Load();
        }

        public bool CheckActiveLicence()
        {
            return false;
        }
    }
}
