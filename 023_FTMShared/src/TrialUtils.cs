using TaldaTor.Shared.LocationConfiguration;

namespace FTM.Shared
{
    /// <summary>
    /// The page where a subscription or trial is started, opened in the browser.
    /// </summary>
    public static class TrialUtils
    {
        public static string GetTrialLink()
        {
            return ((ILocationSet)LocationProvider.Current).FamilyTreeMakerTrialLinkURL.AbsoluteUri;
        }
    }
}
