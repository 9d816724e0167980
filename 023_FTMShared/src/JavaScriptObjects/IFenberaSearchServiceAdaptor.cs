/*
 * Host methods a Fenbera search page calls. The page reads search state, localization, categories,
 * hints, person data and storage as strings. It sends search input and record choices back, and
 * asks the host to open record pages, show images, print, share or browse. Together with the three
 * members of ISearchServiceAdaptor, these make up the whole contract an implementing class must
 * meet.
 */
namespace FTM.Shared.JavaScriptObjects
{
    public interface IFenberaSearchServiceAdaptor : ISearchServiceAdaptor
    {
        void SelectRecord(string moniker);

        string GetSearchData();
        void SendSearchData(string jsonString, string filterCriteria);
        string GetLocalization();
        string GetLocalizedHost();
        string GetRequestData();
        /// <summary>
        /// Besides the record gid, the caller passes a features gid, a public flag, a record type
        /// and a veiled flag, in that order.
        /// </summary>
        void SendGidForResultsDetail(string gid, string featuresGid, bool isPublic, string recordType, bool veiledFlag);
        void GoToRecordPage(string gid, string featuresGid, bool isPublic, string recordType);
        string GetCategoryTitleByName(string categoryName);
        string GetCategories();
        string GetCategoriesWithCounts(string queryTerms, string target);
        /// <summary>
        /// Has the same name as IFamilySearchSearchServiceAdaptor.NewSearch, so one public method
        /// can implement both.
        /// </summary>
        void NewSearch();
        string GetCategorySearchFormMetadata(string categoryId);
        void SetInitialCategorySet(string categorySet);
        string GetInitialCategorySet();
        string GetPlaceSuggestions(string uncompletedString);

        string GetMatchingPersonResult(string jsonString);
        string GetPerson();
        void GoToAllResults();

        string GetImageSourceByGid(string imageGid);
        /// <summary>
        /// Returns void, so any URLs it finds cannot reach the page as a return value, unlike
        /// GetImageSourceByGid, which returns its string directly.
        /// </summary>
        void GetImageUrlsByIds(string imageGidListJson);
        void PrintPage();
        void Share(string network);
        string GetCollectionProvider(string collectionId);

        string GetHintsResults();
        string GetSearchNameHints();
        void GetMoreResultsPossibleMatches();
        string GetPageTitle();

        void ViewImage(string recordGid, string collectionId, string imageId);
        /// <summary>
        /// Takes the same three ids as ViewImage, plus an attachedTo string.
        /// </summary>
        void ViewImageSimple(string recordGid, string collectionId, string imageId, string attachedTo);
        void GoBackFromIV();

        string GetImageRects();

        /// <summary>
        /// These three full-size image calls also return void, so their results can only reach the
        /// page by some path other than a return value.
        /// </summary>
        void GetFullSizeImage(string collecitonId, string imageId);
        void GetFullSizePersonImage(string jsonMP);
        void GetFullSizeCollectionImage(string imageGid);

        string GetSessionStorageItem(string key);
        void SetSessionStorageItem(string key, string value);

        /// <summary>
        /// Local storage uses the same string key and value shape as the session storage methods
        /// above.
        /// </summary>
        string GetLocalStorageItem(string key);
        void SetLocalStorageItem(string key, string value);

        void Browse(string url);
    }
}
