using FTM.Shared;
using FTM.Shared.Helpers;
using TaldaTor.Shared.LocationConfiguration;
using ButtonInfo = FTM.Shared.Services.MessageBoxService.ButtonInfo;

namespace FTM.UI.Common.Helpers
{
    /// <summary>
    /// Message box buttons of the cloud-backup messages.
    /// </summary>
    public static class FTMTreeVaultMessageBoxPredefinedButtonInfoFactory
    {
        /// <summary>
        /// Opens the cloud-backup assistance page.
        /// </summary>
        public static ButtonInfo CreateGetAssistance()
        {
            return MessageBoxPredefinedButtonInfoFactory.CreateOpenUriButton(GlobalStrings.SendSyncGetAssistance,
                LocationProvider.Current.TreeVaultAssistanceURL, ButtonInfo.HorizontalAlignment.Left);
        }
    }
}
