/*
 * Host methods a Solrerio search page calls. Search and hint requests go in as strings, and
 * results come back as strings. ViewHint takes an IPerson from TaldaTor.Shared.Interfaces, and its
 * ignoredHints argument defaults to false.
 */
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared.JavaScriptObjects
{
    public interface ISolreRioSearchServiceAdaptor : ISearchServiceAdaptor
    {
        void FmpSendSearchRequest( string request);
        string FmpGetResults();
        void FmpSendHintsSearchRequest(string request);
        string FmpGetHintsResults();
        void FmpSendIdForResultsDetail(string request);
        string FmpGetInitialSearchData();
        string FmpGetInitialSearchRequest();
        void ViewHint(IPerson person, bool ignoredHints = false);
    }
}
