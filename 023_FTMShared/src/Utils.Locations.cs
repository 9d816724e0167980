using System;
using TaldaTor.Shared.LocationConfiguration;

namespace FTM.Shared
{
    public static partial class Utils
    {
        /// <summary>
        /// The help page for a missing internet connection, from the current location set (null
        /// when there is none).
        /// </summary>
        public static Uri GetMissingInternetConnectionLinkUrl()
        {
            return LocationProvider.Current?.NoInternetConnectionTroubleshootingURL;
        }

        /// <summary>
        /// The troubleshooting page for an online tree that can no longer be found, from the current
        /// location set (null when there is none).
        /// </summary>
        public static Uri GetSyncMissingTreeTroubleshootingUrl()
        {
            return LocationProvider.Current?.MissingTreeTroubleshootingURL;
        }
    }
}
