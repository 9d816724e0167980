namespace FTM.UI.Common.CEF
{
    /// <summary>
    /// A sign-in dialog shown on a page given as HTML: SetContext before GetResult, which shows
    /// the dialog and gives what the page redirected to after the redirect base, or an empty string.
    /// </summary>
    public interface IAPI3LoginDialog
    {
        void SetContext(string context, string redirectBaseURL);
        string GetResult();
    }
}
