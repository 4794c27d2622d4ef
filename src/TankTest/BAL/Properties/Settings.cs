/*
 * Gives typed read access to the application-scoped setting UseTemplateRescueFolder through one
 * shared instance; when the configuration holds no value, reading it returns True from its default
 * attribute.
 */
namespace TankTest.BAL.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the instance so that settings can be read from several threads.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>Keep a read-only copy of each embedded template in the templates' rescue folder.</summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UseTemplateRescueFolder {
            // The indexer returns object, so the value is unboxed to bool here.
            get {
                return ((bool)(this["UseTemplateRescueFolder"]));
            }
        }
    }
}
