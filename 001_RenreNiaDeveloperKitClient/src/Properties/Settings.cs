/*
 * Gives typed access to the kit's settings through one shared instance, Default.
 * The web service URLs and the tokens are application-scoped; by default the URLs point at the local
 * stand-in (stubs/ServiceStub) on localhost. LicenseKey is user-scoped and saved with Save().
 */
namespace RenreNia.DeveloperKitClient.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8731/ActivityTracker.asmx")]
        public string RenreNia_DeveloperKitClient_ActivityTrackerService_ActivityTracker {
            get {
                return ((string)(this["RenreNia_DeveloperKitClient_ActivityTrackerService_ActivityTracker"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8731/ErrorNotification.asmx")]
        public string RenreNia_DeveloperKitClient_ErrorNotificationService_ErrorNotification {
            get {
                return ((string)(this["RenreNia_DeveloperKitClient_ErrorNotificationService_ErrorNotification"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8731/Feedback.asmx")]
        public string RenreNia_DeveloperKitClient_FeedbackService_Feedback {
            get {
                return ((string)(this["RenreNia_DeveloperKitClient_FeedbackService_Feedback"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("http://localhost:8731/Licensing.asmx")]
        public string RenreNia_DeveloperKitClient_LicensingService_Licensing {
            get {
                return ((string)(this["RenreNia_DeveloperKitClient_LicensingService_Licensing"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("local-developer-token")]
        public string DeveloperToken {
            get {
                return ((string)(this["DeveloperToken"]));
            }
        }
        
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("local-application-token")]
        public string ApplicationToken {
            get {
                return ((string)(this["ApplicationToken"]));
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LicenseKey {
            get {
                return ((string)(this["LicenseKey"]));
            }
            set {
                this["LicenseKey"] = value;
            }
        }
    }
}
