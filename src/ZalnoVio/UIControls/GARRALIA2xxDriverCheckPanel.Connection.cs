namespace ZalnoVio.UIControls
{
    public partial class GARRALIA2xxDriverCheckPanel
    {
        /// <summary>The device address when the device is not on USB; null for USB.</summary>
        public string CustomIpAddress { get; set; }

        public bool usbMode { get; set; }
    }
}
