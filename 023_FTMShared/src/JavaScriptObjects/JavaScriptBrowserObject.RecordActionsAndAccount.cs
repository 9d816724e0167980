/*
 * Passes record, search, storage, sharing, image, account and lookup requests from the browser
 * object's callers straight to ScriptProvider. No method here checks, converts or stores its
 * arguments. The string-returning methods hand back ScriptProvider's result as it is, so
 * validation, null handling and failures all come from ScriptProvider. The class keeps no state
 * here and imposes no order between calls.
 */
using System.Windows.Forms;

namespace FTM.Shared.JavaScriptObjects
{
    public partial class JavaScriptBrowserObject
    {
        #region FamilyTreeApp Scripting

        /// <summary>
        /// Forwards the four record arguments in the same order; sendGidForResultsDetail takes
        /// these four plus a veiledFlag.
        /// </summary>
        public void goToRecordPage(string gid, string featuresGid, bool isPublic, string recordType)
        {
            ScriptProvider.GoToRecordPage(gid, featuresGid, isPublic, recordType);
        }

        public void printPage()
        {
            ScriptProvider.PrintPage();
        }

        public void SelectRecord(string moniker)
        {
            ScriptProvider.SelectRecord(moniker);
        }
        
        /// <summary>
        /// Same record arguments as goToRecordPage, with veiledFlag passed last as a fifth.
        /// </summary>
        public void sendGidForResultsDetail(string gid, string featuresGid, bool isPublic, string recordType, bool veiledFlag)
        {
            ScriptProvider.SendGidForResultsDetail(gid, featuresGid, isPublic, recordType, veiledFlag);
        }

        public void sendSearchData(string jsonString, string filterCriteria)
        {
            ScriptProvider.SendSearchData(jsonString, filterCriteria);
        }

        public void setInitialCategorySet(string categorySet)
        {
            ScriptProvider.SetInitialCategorySet(categorySet);
        }

        /// <summary>
        /// Key and value are forwarded untouched, as in setSessionStorageItem, so what each storage
        /// call actually writes is decided by ScriptProvider.
        /// </summary>
        public void setLocalStorageItem(string key, string value)
        {
            ScriptProvider.SetLocalStorageItem(key, value);
        }

        public void setSessionStorageItem(string key, string value)
        {
            ScriptProvider.SetSessionStorageItem(key, value);
        }
        
        public void share(string network)
        {
            ScriptProvider.Share(network);
        }

        public void viewImage(string recordGid, string collectionId, string imageId)
        {
            ScriptProvider.ViewImage(recordGid, collectionId, imageId);
        }

        /// <summary>
        /// Differs from viewImage only in the extra attachedTo argument, which is passed last.
        /// </summary>
        public void viewImageSimple(string recordGid, string collectionId, string imageId, string attachedTo)
        {
            ScriptProvider.ViewImageSimple(recordGid, collectionId, imageId, attachedTo);
        }
        #endregion

        #region FTAApp scripting
        /// <summary>
        /// This method's name differs from the one it calls, ScriptProvider.ControlWasInited.
        /// </summary>
        public void jsControlWasInited()
        {
            ScriptProvider.ControlWasInited();
        }

        public void login()
        {
            ScriptProvider.Login();
        }

        public void logout()
        {
            ScriptProvider.Logout();
        }

        public void options()
        {
            ScriptProvider.Options();
        }
        #endregion
        #region Avdb Scope: GetLocationData

        /// <summary>
        /// locationID is passed as given, with no check here for zero or negative values.
        /// </summary>
        public string getLocationByID(int locationID)
        {
            return ScriptProvider.GetLocationByID(locationID);
        }

        #endregion

        #region Avdb Scope: SubscriptionInfo

        public string getSubscriptionInfo()
        {
            return ScriptProvider.GetSubscriptionInfo();
        }

        /// <summary>
        /// maxCount arrives as a string and is not parsed here, so any conversion to a number is
        /// left to ScriptProvider.GetTreeList.
        /// </summary>
        public string getTreeList(string maxCount)
        {
            return ScriptProvider.GetTreeList(maxCount);
        }

        #endregion

        #region Avdb Scope: cancel

        public void cancel()
        {
            ScriptProvider.Cancel();
        }

        #endregion
    }
}
