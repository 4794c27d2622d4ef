namespace MelviVik.XML
{
    using System.IO;
    using XML = TankTest.XML.XML;

    /// <summary>
    /// The device connectivity file in the program's root folder: the address a device was last
    /// updated at.
    /// </summary>
    internal class XMLDeviceConnection : XML
    {
        public XMLDeviceConnection()
            : base(Path.Combine(TankTest.Settings.RootFolder, "DeviceConnection.xml"))
        {
        }

        /// <summary>True, with ip set, when the file holds an address.</summary>
        public bool LoadGARRALIA270IP(ref string ip)
        {
            OpenDocument();
            string stored = ReadSubElement("Connection", "GARRALIA270IP");
            if (string.IsNullOrEmpty(stored))
            {
                return false;
            }
            ip = stored;
            return true;
        }

        public void StoreGARRALIA270IP(string ip)
        {
            OpenDocument();
            WriteSubElement("Connection", "GARRALIA270IP", ip);
        }
    }
}
