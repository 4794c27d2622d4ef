namespace GARRALIA270CalibrationVerification.Communication.GARRALIA270.Messages
{
    /// <summary>The battery data of DS2438 page 3.</summary>
    public class BatteryInfo
    {
        public long p_serialNr;
        public int p_version;
        public int p_capacity;
    }

    /// <summary>The charge parameters (DS2438 pages 4 and 5 are written with fixed values).</summary>
    public class BatteryChargeParameters
    {
    }

    /// <summary>The device's counters in the EEPROM.</summary>
    public class StatisticsInfo
    {
        public byte p_signature;
        public int p_bootup;
        public int p_uptime;
        public int p_nrMeasurements;
    }

    /// <summary>The key bits of the EEPROM: one flag per enabled function.</summary>
    public class KeyBitInfo
    {
        public bool[] p_KeyBit { get; set; }
    }
}
