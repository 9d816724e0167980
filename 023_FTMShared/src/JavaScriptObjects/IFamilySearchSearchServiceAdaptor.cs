/*
 * Host side of the FamilySearch search page. The page reads initial data, search type, result and
 * hint requests, hint titles and place suggestions as strings. It sends search input and the id of
 * a chosen result back through the void methods.
 */
namespace FTM.Shared.JavaScriptObjects
{
    /// <summary>
    /// Members carry an Fs prefix except NewSearch, which has the same name as
    /// IFenberaSearchServiceAdaptor.NewSearch.
    /// </summary>
    public interface IFamilySearchSearchServiceAdaptor : ISearchServiceAdaptor
    {
        string FsGetInitialData();
        void FsSendSearchData(string searchRequestData, string searchType);
        string FsGetSearchType();
        string FsGetResultsRequest();
        void FsSendIdForResultsDetail(string gid);
        /// <summary>
        /// Shares its name with the Fenbera adaptor's NewSearch, so a class that implements both
        /// interfaces can satisfy both with one public method.
        /// </summary>
        void NewSearch();
        string FsGetPlaceSuggestions(string uncompletedString);
        void FsGoToNewSearchById();
        void FsGoToNewSearchByName();
        string FsGetHintsRequest();
        string FsGetHintsTitle();
        string FsGetSearchNameHints();
        /// <summary>
        /// Session storage goes through the host as string key and value pairs.
        /// </summary>
        string FsGetSessionStorageItem(string key);
        void FsSetSessionStorageItem(string key, string value);
    }
}
