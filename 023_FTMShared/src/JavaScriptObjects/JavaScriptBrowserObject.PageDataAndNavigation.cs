/*
 * Exposes page-data lookups and navigation actions as public members of JavaScriptBrowserObject.
 * Each member passes its argument unchanged to the ScriptProvider member of the same name in
 * PascalCase, and returns that member's string or returns nothing. No state is kept or checked
 * here, so null or malformed arguments reach ScriptProvider exactly as given.
 */
namespace FTM.Shared.JavaScriptObjects {
	public partial class JavaScriptBrowserObject {
		public string getImageSourceByGid(string imageGid) {
			return ScriptProvider.GetImageSourceByGid(imageGid);
		}

        /// <summary>
        /// Takes a JSON list of image ids but returns void, so unlike getImageSourceByGid the
        /// caller gets no value back from this call.
        /// </summary>
        public void getImageUrlsByIds(string imageGidListJson) {
            ScriptProvider.GetImageUrlsByIds(imageGidListJson);
        }

        public string getInitialCategorySet() {
            return ScriptProvider.GetInitialCategorySet();
        }

        public string getLocalization() {
            return ScriptProvider.GetLocalization();
        }

		/// <summary>
		/// This is the only member here whose name starts with a capital letter, so callers that
		/// look members up by exact name must match that casing.
		/// </summary>
		public string GetLocalizedHost() {
			return ScriptProvider.GetLocalizedHost();
		}

		public string getLocalStorageItem(string key) {
            return ScriptProvider.GetLocalStorageItem(key);
        }

        public string getMatchingPersonResult(string jsonString) {
            return ScriptProvider.GetMatchingPersonResult(jsonString);
        }

        public void getMoreResultsPossibleMatches() {
            ScriptProvider.GetMoreResultsPossibleMatches();            
        }

        public string getPageTitle() {
            return ScriptProvider.GetPageTitle();            
        }

        public string getPerson() {
            return ScriptProvider.GetPerson();
        }

		public string getPlaceSuggestions(string uncompletedString) {
			return ScriptProvider.GetPlaceSuggestions(uncompletedString);
		}

        public string getRequestData() {
            return ScriptProvider.GetRequestData();
        }

        public string getSearchData() {
			return ScriptProvider.GetSearchData();
		}

		public string getSearchNameHints() {
			return ScriptProvider.GetSearchNameHints();
		}

		public string getSessionStorageItem(string key) {
            return ScriptProvider.GetSessionStorageItem(key);
        }

        /// <summary>
        /// ScriptProvider alone decides whether and where the page moves; this member only forwards
        /// the call.
        /// </summary>
        public void goBackFromIV() {
            ScriptProvider.GoBackFromIV();
        }

        public void goToAllResults() {
            ScriptProvider.GoToAllResults();            
        }
    }
}
