/*
 * Each method here forwards its call to a matching member of ScriptProvider, passing arguments
 * unchanged and returning the provider's result as is, so no state, checks or logic live in this
 * part. Names here don't always match the provider's casing (SignOut calls signOut, printPDF calls
 * PrintPdf), so renaming either side means changing both.
 */
namespace FTM.Shared.JavaScriptObjects
{
    public partial class JavaScriptBrowserObject
    {
        /// <summary>
        /// ScriptProvider is read on every call, so if it is null this and every other method here
        /// throws NullReferenceException.
        /// </summary>
        public void inviteGuests(string docId)
        {
            this.ScriptProvider.AddInvateGuests(docId);
        }

        public void stopSharingGuest(string email, string docId)
        {
            this.ScriptProvider.StopSharingGuest(email, docId);
        }

        public void connect()
        {
            this.ScriptProvider.Connect();
        }

        public void SignOut()
        {
            this.ScriptProvider.signOut();
        }

        public void openHelpInfo()
        {
            this.ScriptProvider.OpenHelpInfo();
        }

        public void openExternalLink(string url)
        {
            this.ScriptProvider.OpenExternalLink(url);
        }

        /// <summary>
        /// The token string comes back exactly as the provider gives it; nothing in this class
        /// caches or refreshes it.
        /// </summary>
        public string getToken()
        {
            return this.ScriptProvider.GetToken();
        }

        public void needRefreshToken()
        {
            this.ScriptProvider.NeedRefreshToken();
        }

        public void printPDF(string url)
        {
            this.ScriptProvider.PrintPdf(url);
        }

        public void backToLogin()
        {
            this.ScriptProvider.BackToLogin();
        }

        public void deleteAntennaTree()
        {
            this.ScriptProvider.DeleteAntennaTree();
        }

        public string getAppVersion()
        {
            return this.ScriptProvider.GetAppVersion();
        }

        public string getAppName()
        {
            return this.ScriptProvider.GetAppName();
        }

        public string getAppPlatform()
        {
            return this.ScriptProvider.GetAppPlatform();
        }

        public string getComposeData()
        {
            return this.ScriptProvider.getComposeData();
        }

        public void isReadyToSendInvitation(bool ready)
        {
            this.ScriptProvider.isReadyToSendInvitation(ready);
        }

        public string getChooseMediaDialog()
        {
            return this.ScriptProvider.getChooseMediaDialog();
        }

        /// <summary>
        /// Both the compose data and ctx strings pass through untouched; this class neither parses
        /// nor stores them.
        /// </summary>
        public void composeDataDidInit(string composeData, string ctx)
        {
            this.ScriptProvider.composeDataDidInit(composeData, ctx);
        }

        public void composeDataDidChange(string composeData, string ctx)
        {
            this.ScriptProvider.composeDataDidChange(composeData, ctx);
        }

        /// <summary>
        /// Validation is entirely the provider's; this wrapper adds no trimming or null handling.
        /// </summary>
        public bool isValidEmailForInvitation(string emailAddress)
        {
            return this.ScriptProvider.isValidEmailForInvitation(emailAddress);
        }
    }
}
