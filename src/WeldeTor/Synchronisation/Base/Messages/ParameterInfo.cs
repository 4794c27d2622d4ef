namespace WeldeTor.Synchronisation.Base.Messages
{
    /// <summary>
    /// One EEPROM read or write: address, number of bytes, direction, and the bytes (to write, or
    /// read once p_valid).
    /// </summary>
    public class ParameterInfo
    {
        public ParameterInfo(int address, int length, bool readAction)
        {
            p_address = address;
            p_length = length;
            p_readAction = readAction;
        }

        public int p_address { get; set; }
        public int p_length { get; set; }
        public bool p_readAction { get; set; }
        public byte[] p_data { get; set; }
        public bool p_valid { get; set; }
    }
}
