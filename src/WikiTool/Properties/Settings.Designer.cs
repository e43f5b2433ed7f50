namespace WikiTool.Properties
{
    using System.CodeDom.Compiler;
    using System.Configuration;
    using System.Diagnostics;

    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings) SettingsBase.Synchronized(new Settings()));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        [DefaultSettingValue(@"http://(?<hostName>www[0-9]+\.atwiki\.jp)/(?<siteName>[^/]+)"), UserScopedSetting, DebuggerNonUserCode]
        public string wikiURL
        {
            get
            {
                return (string) this["wikiURL"];
            }
            set
            {
                this["wikiURL"] = value;
            }
        }
    }
}
