using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace FTM.Research.Properties
{
    /// <summary>
    /// The web-search settings: the user's own favourite sites, kept as JSON.
    /// </summary>
    [global::System.Configuration.SettingsGroupNameAttribute("Research.Settings")]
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

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string PersonalFavoriteSites
        {
            get
            {
                return ((string)(this["PersonalFavoriteSites"]));
            }
            set
            {
                this["PersonalFavoriteSites"] = value;
            }
        }

        public List<FavoriteSite> GetPersonalFavoriteSites()
        {
            return string.IsNullOrEmpty(PersonalFavoriteSites)
                ? new List<FavoriteSite>()
                : JsonConvert.DeserializeObject<List<FavoriteSite>>(PersonalFavoriteSites) ?? new List<FavoriteSite>();
        }

        /// <summary>
        /// Replaces the favourites, or with append adds the sites whose address is not kept yet;
        /// then saves.
        /// </summary>
        public void SetPersonalFavoriteSites(List<FavoriteSite> sites, bool append)
        {
            var result = append ? GetPersonalFavoriteSites() : new List<FavoriteSite>();
            result.AddRange(sites.Where(s => !result.Any(r => r.URL == s.URL)));
            PersonalFavoriteSites = JsonConvert.SerializeObject(result);
            Save();
        }

        /// <summary>
        /// Carries the previous version's values over and saves them.
        /// </summary>
        public void PostUpgrade()
        {
            Upgrade();
            Save();
        }
    }
}
