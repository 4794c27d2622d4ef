namespace MelviVik.SystemConfig
{
    /// <summary>The system options; null while none are set (the program has no options).</summary>
    public class SysConfigBusinessLogic
    {
        public OptionsSetting OptionsSetting { get; set; }
    }

    public class OptionsSetting
    {
        /// <summary>Update the device databases too.</summary>
        public bool ForceUpdate { get; set; }
    }
}
