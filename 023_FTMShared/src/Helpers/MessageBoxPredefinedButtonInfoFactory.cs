/*
 * Supplies ready-made message box buttons with the standard labels from GlobalStrings. Each one is
 * built by MessageBoxButtonFactory.CreateClosingButton, so the box is disabled while the optional
 * action runs and is closed afterwards. Three more helpers open a link in the browser through
 * Utils.OpenUrlInBrowser. Two of them leave the box open and one closes it after opening the link.
 * Every method defaults to right alignment.
 */
namespace FTM.Shared.Helpers
{
    public static class MessageBoxPredefinedButtonInfoFactory
    {
        public static Services.MessageBoxService.ButtonInfo CreateOk(Services.MessageBoxService.ButtonInfoClicked action = null,
            Services.MessageBoxService.ButtonInfo.HorizontalAlignment alignment = Services.MessageBoxService.ButtonInfo.HorizontalAlignment.Right)
        {
            // An action that throws leaves the box open, because CreateClosingButton closes the
            // box only after the action returns normally.
            return MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.OK, action, alignment);
        }

        public static Services.MessageBoxService.ButtonInfo CreateAgree(Services.MessageBoxService.ButtonInfoClicked action = null,
            Services.MessageBoxService.ButtonInfo.HorizontalAlignment alignment = Services.MessageBoxService.ButtonInfo.HorizontalAlignment.Right)
        {
            return MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.Agree, action, alignment);
        }

        public static Services.MessageBoxService.ButtonInfo CreateClose(Services.MessageBoxService.ButtonInfoClicked action = null,
            Services.MessageBoxService.ButtonInfo.HorizontalAlignment alignment = Services.MessageBoxService.ButtonInfo.HorizontalAlignment.Right)
        {
            return MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.Close, action, alignment);
        }

        public static Services.MessageBoxService.ButtonInfo CreateCancel(Services.MessageBoxService.ButtonInfoClicked action = null,
            Services.MessageBoxService.ButtonInfo.HorizontalAlignment alignment = Services.MessageBoxService.ButtonInfo.HorizontalAlignment.Right)
        {
            // Cancel still runs the given action before closing; with no action it just closes the
            // box, passing its own button index.
            return MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.Cancel, action, alignment);
        }

        public static Services.MessageBoxService.ButtonInfo CreateRetry(Services.MessageBoxService.ButtonInfoClicked action = null,
            Services.MessageBoxService.ButtonInfo.HorizontalAlignment alignment = Services.MessageBoxService.ButtonInfo.HorizontalAlignment.Right)
        {
            return MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.Retry, action, alignment);
        }

        public static Services.MessageBoxService.ButtonInfo CreateDelete(Services.MessageBoxService.ButtonInfoClicked action = null,
            Services.MessageBoxService.ButtonInfo.HorizontalAlignment alignment = Services.MessageBoxService.ButtonInfo.HorizontalAlignment.Right)
        {
            return MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.Delete, action, alignment);
        }

        public static Services.MessageBoxService.ButtonInfo CreateReplace(Services.MessageBoxService.ButtonInfoClicked action = null,
            Services.MessageBoxService.ButtonInfo.HorizontalAlignment alignment = Services.MessageBoxService.ButtonInfo.HorizontalAlignment.Right)
        {
            return MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.Replace, action, alignment);
        }

        public static Services.MessageBoxService.ButtonInfo CreateTryAgain(Services.MessageBoxService.ButtonInfoClicked action = null,
            Services.MessageBoxService.ButtonInfo.HorizontalAlignment alignment = Services.MessageBoxService.ButtonInfo.HorizontalAlignment.Right)
        {
            return MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.TryAgain, action, alignment);
        }

        public static Services.MessageBoxService.ButtonInfo CreateContinue(Services.MessageBoxService.ButtonInfoClicked action = null,
            Services.MessageBoxService.ButtonInfo.HorizontalAlignment alignment = Services.MessageBoxService.ButtonInfo.HorizontalAlignment.Right)
        {
            return MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.Continue, action, alignment);
        }

        public static Services.MessageBoxService.ButtonInfo CreateGetAssistance(Services.MessageBoxService.ButtonInfoClicked action = null,
            Services.MessageBoxService.ButtonInfo.HorizontalAlignment alignment = Services.MessageBoxService.ButtonInfo.HorizontalAlignment.Right)
        {
            // Labelled with GlobalStrings.SendSyncGetAssistance, not with a string named after the
            // method.
            return MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.SendSyncGetAssistance, action, alignment);
        }

        public static Services.MessageBoxService.ButtonInfo CreateStopSharing(Services.MessageBoxService.ButtonInfoClicked action = null,
            Services.MessageBoxService.ButtonInfo.HorizontalAlignment alignment = Services.MessageBoxService.ButtonInfo.HorizontalAlignment.Right)
        {
            return MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.StopSharing, action, alignment);
        }

        /// <summary>
        /// Built with CreateButton, so a click opens the link but keeps the box open for another
        /// choice. A null uri makes the click do nothing beyond the disable/enable cycle.
        /// </summary>
        public static Services.MessageBoxService.ButtonInfo CreateOpenUriButton(string title, System.Uri uri, Services.MessageBoxService.ButtonInfo.HorizontalAlignment alignment = Services.MessageBoxService.ButtonInfo.HorizontalAlignment.Right)
        {
            return MessageBoxButtonFactory.CreateButton(title, (msgBox, btnIndex) =>
            {
                if (uri != null)
                {
                    // AbsoluteUri throws for a relative Uri; that exception leaves the handler
                    // after the box has been re-enabled.
                    Utils.OpenUrlInBrowser(uri.AbsoluteUri);
                }
            }, alignment);
        }

        public static Services.MessageBoxService.ButtonInfo CreateOpenUrlButton(string title, string url, Services.MessageBoxService.ButtonInfo.HorizontalAlignment alignment = Services.MessageBoxService.ButtonInfo.HorizontalAlignment.Right)
        {
            return MessageBoxButtonFactory.CreateButton(title, (msgBox, btnIndex) =>
            {
                // Null, empty or whitespace-only urls are ignored and never passed to the browser
                // helper.
                if (!string.IsNullOrWhiteSpace(url))
                {
                    Utils.OpenUrlInBrowser(url);
                }
            }, alignment);
        }

        /// <summary>
        /// Same url check as CreateOpenUrlButton, but the box closes afterwards, whether the link
        /// was opened or skipped.
        /// </summary>
        public static Services.MessageBoxService.ButtonInfo CreateOpenUrlClosingButton(string title, string url, Services.MessageBoxService.ButtonInfo.HorizontalAlignment alignment = Services.MessageBoxService.ButtonInfo.HorizontalAlignment.Right)
        {
            return MessageBoxButtonFactory.CreateClosingButton(title, (msgBox, btnIndex) =>
            {
                if (!string.IsNullOrWhiteSpace(url))
                {
                    Utils.OpenUrlInBrowser(url);
                }
            }, alignment);
        }
    }
}
