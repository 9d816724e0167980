using FTM.Shared.LocationConfiguration.LocationProviders;
using TaldaTor.Shared.LocationConfiguration;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace FTM.Shared.LocationConfiguration
{
    public sealed class DefaultLocationProviderFactory
    {
        public ILocationProvider Create()
        {
            return new JsonLocationProvider(GetLocationsData, new CultureInfo(Utils.GetSearchPriorityID()));
        }

        /// <summary>
        /// Lazy iterator that yields up to two streams, locations first and then service
        /// locations; built-in data that the string protection does not decode yields none, so
        /// the set holds no locations for it. Settings are read on enumeration, and each
        /// enumeration creates new streams for the caller to dispose.
        /// </summary>
        internal static IEnumerable<Stream> GetLocationsData()
        {
            var locationsData = FTM.Shared.Settings.Default.LocationsData;
            // A non-empty setting replaces the built-in data; a null or empty one falls back to
            // it.
            if (!string.IsNullOrEmpty(locationsData))
                yield return new MemoryStream(Encoding.UTF8.GetBytes(locationsData));
            else
            {
                var PrivateLocations = FTM.Shared.Properties.Resources.EncryptedLocationsData;
                var PublicLocations = SharedFTMSecure.SecureUtils.UnPrivatizeSMK(PrivateLocations, false, false);
                if (PublicLocations != null)
                    yield return new MemoryStream(Encoding.UTF8.GetBytes(PublicLocations));
            }

            var serviceLocationsData = FTM.Shared.Settings.Default.ServiceLocationsData;
            if (!string.IsNullOrEmpty(serviceLocationsData))
                yield return new MemoryStream(Encoding.UTF8.GetBytes(serviceLocationsData));
            else
            {
                var PrivateLocations = FTM.Shared.Properties.Resources.EncryptedServiceLocationsData;
                var PublicLocations = SharedFTMSecure.SecureUtils.UnPrivatizeSMK(PrivateLocations, false, false);
                if (PublicLocations != null)
                    yield return new MemoryStream(Encoding.UTF8.GetBytes(PublicLocations));
            }
        }
    }
}
