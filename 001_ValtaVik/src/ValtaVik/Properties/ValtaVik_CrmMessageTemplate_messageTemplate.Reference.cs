/*
 * Generated settings class exposing one application-scoped setting, the web service URL for the
 * CRM message template service, read through the shared Default instance.
 */
namespace ValtaVik.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the single instance so that access from several threads is
        /// synchronized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8080/sk4backend/services/CRM/messageTemplate.asmx")]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        public string ValtaVik_CrmMessageTemplate_messageTemplate {
            get {
                // Reads the value by key from configuration. When none is configured, the
                // DefaultSettingValue attribute supplies the localhost URL.
                return ((string)(this["ValtaVik_CrmMessageTemplate_messageTemplate"]));
            }
        }
    }
}
