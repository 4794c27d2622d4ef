/*
 * Gives MelviVik constant settings through one shared instance, Default, instead of stored
 * configuration.
 */
using GARRALIA.SharedClasses.Enums;

namespace MelviVik.Properties
{
    /// <summary>MelviVik's fixed settings within this program.</summary>
    internal sealed class Settings
    {
        public static Settings Default { get; } = new Settings();

        /// <summary>
        /// Constant false, so extranet debug tracing stays off.
        /// </summary>
        public bool Extranet_Debug_Trace_Enabled => false;
        public SoftwareCode App_SoftwareCode => SoftwareCode.TankTestReporter;
    }
}
