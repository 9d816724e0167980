/*
 * Reads a configuration section that holds a defaultFactory name and a factories collection of
 * provider settings, each fetched from the base indexer by its attribute name.
 */
using System.Configuration;

namespace FTM.Data.DB {
    public class DbConfigurationSection : ConfigurationSection {
        [ConfigurationProperty("defaultFactory")]
        public string DefaultFactory
        {
            get
            {
                return (string) base["defaultFactory"];
            }
        }

        [ConfigurationProperty("factories")]
        public ProviderSettingsCollection Factories
        {
            get
            {
                return (ProviderSettingsCollection) base["factories"];
            }
        }
    }
}
