/*
 * Extension methods on IMessageBoxService that build and show two modal alerts: a missing-tree
 * alert and a no-network alert. Each method builds centered buttons from
 * MessageBoxPredefinedButtonInfoFactory, takes its troubleshooting link from
 * LocationProvider.Current, passes the buttons to a CustomMessageBoxHelper dialog builder and
 * blocks in ShowDialog until the dialog closes.
 */
using FTM.Shared;
using FTM.Shared.Services;
using FTM.Shared.Helpers;
using FTM.UI.CustomMessageBoxes;
using TaldaTor.Shared.LocationConfiguration;
using ButtonInfo = FTM.Shared.Services.MessageBoxService.ButtonInfo;
using FTM.Shared.Services.MessageBoxService;

namespace FTM.UI.CustomMessageBoxes
{
    public static class FenberaCustomMessageBoxHelper
    {
        public static void ShowMissingTreeAlert(this IMessageBoxService messageBoxService, string treeName)
        {
            // The OK button is passed three times below: once in the button list and again in both
            // button-selection arguments.
            ButtonInfo primariButtom = MessageBoxPredefinedButtonInfoFactory.
                CreateOk(null, ButtonInfo.HorizontalAlignment.Center);
            var missingTreeURL = LocationProvider.Current.MissingTreeTroubleshootingURL;
            ButtonInfo troubleshootingButon = MessageBoxPredefinedButtonInfoFactory
                .CreateOpenUriButton(GlobalStrings.MissingTreeTroubleshooting, missingTreeURL, ButtonInfo.HorizontalAlignment.Center);
            
            // The tree name is inserted into SyncCouldNotFindTree through string.Format.
            CustomMessageBoxHelper.CreateFenberaSyncDialog(messageBoxService,
                GlobalStrings.WindowTitleBlank,
                string.Format(GlobalStrings.SyncCouldNotFindTree, treeName),
                GlobalStrings.SyncCouldNotFindTreeDetailedText,
                new[] {primariButtom, troubleshootingButon}, primariButtom, primariButtom)
                .ShowDialog();
        }

        public static void ShowNoNetworkAlert(
            this IMessageBoxService messageBoxService)
        {
            ButtonInfo primaryButtom = MessageBoxPredefinedButtonInfoFactory.CreateOk(null, ButtonInfo.HorizontalAlignment.Center);
            ButtonInfo tellMeMore = MessageBoxPredefinedButtonInfoFactory.CreateOpenUriButton(GlobalStrings.LearnMore, 
                LocationProvider.Current.NoInternetConnectionTroubleshootingURL, ButtonInfo.HorizontalAlignment.Center);

            // The array order puts the link button first, and it is also passed as the first
            // button-selection argument.
            CustomMessageBoxHelper.CreateStandardDialog(messageBoxService, GlobalStrings.WindowTitleBlank,
                GlobalStrings.NetwokrErrorTitle, GlobalStrings.NetworkErrorMessage, Image.Warning,
                new[] {tellMeMore, primaryButtom}, tellMeMore, primaryButtom, true)
                .ShowDialog();
        }
    }
}
