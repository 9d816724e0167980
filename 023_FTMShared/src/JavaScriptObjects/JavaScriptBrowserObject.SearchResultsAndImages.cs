/*
 * Forwards each call to ScriptProvider, passing the arguments through in the same order and
 * returning any string it gives back unchanged. The class itself adds no checks, conversion or
 * state, so nulls, empty strings and exceptions reach the caller exactly as ScriptProvider
 * produces them.
 */
namespace FTM.Shared.JavaScriptObjects
{
    public partial class JavaScriptBrowserObject
    {
        public string fmpGetResults()
        {
            return ScriptProvider.FmpGetResults();
        }

        /// <summary>
        /// Void, so nothing comes back to the caller from this call itself.
        /// </summary>
        public void fmpSendHintsSearchRequest(string request)
        {
            ScriptProvider.FmpSendHintsSearchRequest(request);
        }

        public string fmpGetHintsResults()
        {
            return ScriptProvider.FmpGetHintsResults();
        }

        public void fmpSendIdForResultsDetail(string request)
        {
            ScriptProvider.FmpSendIdForResultsDetail(request);
        }

        public string fmpGetInitialSearchData()
        {
            return ScriptProvider.FmpGetInitialSearchData();
        }

        public string fmpGetInitialSearchRequest()
        {
            return ScriptProvider.FmpGetInitialSearchRequest();
        }

        public void browse(string url)
        {
            ScriptProvider.Browse(url);
        }

        public string getCategories()
        {
            return ScriptProvider.GetCategories();
        }

        /// <summary>
        /// Both strings are handed over as they are, queryTerms first, with no trimming or null
        /// check here.
        /// </summary>
        public string getCategoriesWithCounts(string queryTerms, string target)
        {
            return ScriptProvider.GetCategoriesWithCounts(queryTerms, target);
        }

        public string getCategorySearchFormMetadata(string categoryId)
        {
            return ScriptProvider.GetCategorySearchFormMetadata(categoryId);
        }

        public string getCategoryTitleByName(string categoryName)
        {
            return ScriptProvider.GetCategoryTitleByName(categoryName);
        }

        public string getCollectionProvider(string collectionId)
        {
            return ScriptProvider.GetCollectionProvider(collectionId);
        }

        /// <summary>
        /// Returns nothing, so any image result cannot come back through this method.
        /// </summary>
        public void getFullSizeCollectionImage(string imageGid)
        {
            ScriptProvider.GetFullSizeCollectionImage(imageGid);
        }

        /// <summary>
        /// The parameter collecitonId, spelled as it stands, is passed as the first argument and
        /// imageId as the second.
        /// </summary>
        public void getFullSizeImage(string collecitonId, string imageId)
        {
            ScriptProvider.GetFullSizeImage(collecitonId, imageId);
        }

        /// <summary>
        /// jsonMP is passed through as raw text and is not parsed or validated here.
        /// </summary>
        public void getFullSizePersonImage(string jsonMP)
        {
            ScriptProvider.GetFullSizePersonImage(jsonMP);
        }

        public string getHintsResults()
        {
            return ScriptProvider.GetHintsResults();
        }

        public string getImageRects()
        {
            return ScriptProvider.GetImageRects();
        }
    }
}
