namespace FTM.UI.TreeSharingModule.Views.InvitationTab
{
    /// <summary>
    /// Helpers of the Invitations tab's view.
    /// </summary>
    public static class InvitationTabView
    {
        /// <summary>
        /// The draft in the JSON the compose page gives; null for no text.
        /// </summary>
        public static ComposeData ParseComposeData(string json) => ComposeData.FromJson(json);
    }
}
