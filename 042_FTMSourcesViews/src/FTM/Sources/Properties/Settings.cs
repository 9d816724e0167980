namespace FTM.Sources.Properties
{
    /// <summary>
    /// The Sources workspace's settings group, reset, upgraded and saved with the others at start.
    /// </summary>
    [global::System.Configuration.SettingsGroupNameAttribute("Sources.Settings")]
    [global::System.Configuration.SettingsProviderAttribute(typeof(FTM.Shared.FtmSettingsProvider))]
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }
    }
}
