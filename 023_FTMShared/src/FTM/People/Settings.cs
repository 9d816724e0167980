namespace FTM.People.Properties
{
    /// <summary>
    /// The People workspace's settings group, reset, upgraded and saved with the others at start.
    /// </summary>
    [global::System.Configuration.SettingsGroupNameAttribute("People.Settings")]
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
