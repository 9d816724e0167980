namespace FTM.UI.Common.CompanionGuide
{
    /// <summary>
    /// What the user chose in the companion guide offer.
    /// </summary>
    public enum CompanionGuideActions
    {
        /// <summary>Get the guide to show it on screen.</summary>
        Download,
        /// <summary>Open the store page to buy the printed guide.</summary>
        GoToStore
    }
}
