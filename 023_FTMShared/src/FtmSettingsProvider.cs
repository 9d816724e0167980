/*
 * Serves application settings from the per-user config files of LocalFileSettingsProvider or from
 * a per-instance InMemoryStorage object. A single static Persistent flag, true by default, picks
 * the store. Every read, write, reset, upgrade and previous-version request checks the flag when
 * it is made, so changing the flag affects every instance at once.
 */
using System.Collections.Specialized;
using System.Configuration;

namespace FTM.Shared
{
    public class FtmSettingsProvider : LocalFileSettingsProvider, IApplicationSettingsProvider
    {
        private InMemoryStorage _inMemoryStorage = new InMemoryStorage();
        static FtmSettingsProvider()
        {
            FtmSettingsProvider.Persistent = true;
        }
        /// <summary>
        /// Static and shared by all instances, while each instance has its own in-memory store.
        /// </summary>
        public static bool Persistent { get; set; }
        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context,
            SettingsPropertyCollection properties)
        {
            if (Persistent == true)
                return base.GetPropertyValues(context, properties);
            else
                return _inMemoryStorage.GetPropertyValues(context, properties);
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection values)
        {
            // Any exception from either store is caught and dropped, so the caller sees no error
            // when a save does not happen.
            try
            {
                if (Persistent == true)
                    base.SetPropertyValues(context, values);
                else
                    _inMemoryStorage.SetPropertyValues(context, values);
            }
            catch
            {
            }
        }

        public override void Initialize(string name, NameValueCollection values)
        {
            base.Initialize(name, values);
        }

        #region IApplicationSettingsProvider Members

        SettingsPropertyValue IApplicationSettingsProvider.GetPreviousVersion(SettingsContext context,
            SettingsProperty property)
        {
            // The plain call runs the public GetPreviousVersion inherited from
            // LocalFileSettingsProvider, not this explicit implementation. In memory-only mode
            // there is no earlier version, so the result is null; Reset and Upgrade below likewise
            // do nothing in that mode.
            if (Persistent == true)
                return GetPreviousVersion(context, property);
            else
                return null;
        }

        void IApplicationSettingsProvider.Reset(SettingsContext context)
        {
            if (Persistent == true)
                Reset(context);
        }

        void IApplicationSettingsProvider.Upgrade(SettingsContext context, SettingsPropertyCollection properties)
        {
            if (Persistent == true)
                Upgrade(context, properties);
        }

        #endregion
    }
}
