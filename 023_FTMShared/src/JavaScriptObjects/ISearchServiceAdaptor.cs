using System;

namespace FTM.Shared.JavaScriptObjects
{
    /// <summary>
    /// Shared base of the Fenbera, FamilySearch and Solrerio adaptors.
    /// </summary>
    public interface ISearchServiceAdaptor
    {
        void DocumentComplete(IMyWebBrowser browser, bool navigated);
        void Navigating(Uri uri);

        void NavigateToInitialState();
        bool CurrentStateIsInitialState();
        Uri GetCurrentPageExternalLocation();
    }
}
