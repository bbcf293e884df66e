/*
 * Gives typed access to the application settings through one shared instance, Default.
 * LibraryFile names the rule library (an XML file of SiteMapGeneratorRule objects); a relative name is
 * taken from the program's folder, so the library is found whatever the current folder is.
 */
namespace SitemapGenerator.Properties {
    
    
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
        [global::System.Configuration.DefaultSettingValueAttribute("RuleLibrary.xml")]
        public string LibraryFile {
            get {
                return global::System.IO.Path.Combine(global::System.AppDomain.CurrentDomain.BaseDirectory, ((string)(this["LibraryFile"])));
            }
        }
    }
}
