namespace TankTest.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.8.0.0")]
    internal sealed class TankTestReporter : global::System.Configuration.ApplicationSettingsBase {
        
        private static TankTestReporter defaultInstance = ((TankTestReporter)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new TankTestReporter())));

        public static TankTestReporter Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int TransfertMode {
            get {
                return ((int)(this["TransfertMode"]));
            }
            set {
                this["TransfertMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("192.168.200.1")]
        public string TransfertIP {
            get {
                return ((string)(this["TransfertIP"]));
            }
            set {
                this["TransfertIP"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int StartupView {
            get {
                return ((int)(this["StartupView"]));
            }
            set {
                this["StartupView"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Documents\\Surveys")]
        public string DocumentSurveyLocation {
            get {
                return ((string)(this["DocumentSurveyLocation"]));
            }
            set {
                this["DocumentSurveyLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Templates\\GARRALIA Template.docx")]
        public string DocumentSurveyTemplate {
            get {
                return ((string)(this["DocumentSurveyTemplate"]));
            }
            set {
                this["DocumentSurveyTemplate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Documents\\Logs")]
        public string DocumentOperatorLocation {
            get {
                return ((string)(this["DocumentOperatorLocation"]));
            }
            set {
                this["DocumentOperatorLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Templates\\GARRALIA Log Template.docx")]
        public string DocumentOperatorTemplate {
            get {
                return ((string)(this["DocumentOperatorTemplate"]));
            }
            set {
                this["DocumentOperatorTemplate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Templates\\GARRALIA TemplateFirstPage.docx")]
        public string DocumentSurveyFirstPageTemplate {
            get {
                return ((string)(this["DocumentSurveyFirstPageTemplate"]));
            }
            set {
                this["DocumentSurveyFirstPageTemplate"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ReportPath {
            get {
                return ((string)(this["ReportPath"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("TANKTESTREP")]
        public global::GARRALIA.SharedClasses.Enums.SoftwareCode App_SoftwareCode {
            get {
                return ((global::GARRALIA.SharedClasses.Enums.SoftwareCode)(this["App_SoftwareCode"]));
            }
            set {
                this["App_SoftwareCode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("PROD")]
        public global::GARRALIA.SharedClasses.Enums.Environment App_Environment {
            get {
                return ((global::GARRALIA.SharedClasses.Enums.Environment)(this["App_Environment"]));
            }
            set {
                this["App_Environment"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Symbols")]
        public string ImageLayout {
            get {
                return ((string)(this["ImageLayout"]));
            }
            set {
                this["ImageLayout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastSelectedTemplate {
            get {
                return ((string)(this["LastSelectedTemplate"]));
            }
            set {
                this["LastSelectedTemplate"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastSelectedOperator {
            get {
                return ((string)(this["LastSelectedOperator"]));
            }
            set {
                this["LastSelectedOperator"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LastSelectedClearDeviceAfterDownload {
            get {
                return ((bool)(this["LastSelectedClearDeviceAfterDownload"]));
            }
            set {
                this["LastSelectedClearDeviceAfterDownload"] = value;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool App_Debug {
            get {
                return ((bool)(this["App_Debug"]));
            }
        }
    }
}
