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

        /// <summary>
        /// The online training tutorials, from the current location set (null when there is none).
        /// </summary>
        public static Uri GetTrainingTutorialsUri()
        {
            return LocationProvider.Current?.OnlineTrainingTutorialsURL;
        }

        /// <summary>
        /// The acknowledgements file installed beside the program (its name is localized), as a
        /// file URL for the browser.
        /// </summary>
        public static string GetAcknowledgementsFileUrl()
        {
            return new Uri(System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, GlobalStrings.AcknowledgementsFilename)).AbsoluteUri;
        }

        /// <summary>
        /// The test-drive bug report page for this build, product and version, each URL-encoded as
        /// the tech-support address takes them (null when there is no location set).
        /// </summary>
        public static Uri GetTestDriveBugReportUri()
        {
            return LocationProvider.Current?.GetTestDriveBugReportURL(
                System.Web.HttpUtility.UrlEncode(InstallerLib.Registration.RegistrationTools.FTMBuild),
                System.Web.HttpUtility.UrlEncode(InstallerLib.Registration.RegistrationTools.FTMProductID),
                System.Web.HttpUtility.UrlEncode(InstallerLib.Registration.RegistrationTools.FTMProductVersion));
        }
    }
}
