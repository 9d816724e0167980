/*
 * Contracts for token-based authorization. A token exposes its access token, user id, type and
 * scope as strings, and a data service saves, loads and clears one. The OAuth provider adds
 * getting a token from a login and password, refreshing it, subscription queries, and hooks for
 * interactive login and logout dialogs. A login dialog takes its context through one of two
 * SetContext overloads and yields a string from GetResult. The logout dialog runs an asynchronous
 * logout against a URL and clears cookies for a host.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace WebServiceProxies.API3.Authorization
{
    public interface IAPI3Token
    {
        string AccessToken { get; }
        string UserId { get; }
        string TokenType { get; }
        string TokenScope { get; }
    }

    public interface IAPI3TokenDataService
    {
        void SaveToken(IAPI3Token token);
        IAPI3Token LoadToken();

        void Logout();
    }

    public interface IOAuthProvider : IAPI3TokenDataService
    {
        ///// <summary>Refreshes the session token.</summary>
        IAPI3Token RefreshToken(IAPI3Token token);

        ///// <param name="login"></param>
        ///// <param name="password"></param>
        IAPI3Token ReceivingToken(string login, string password);

        void Logout();

        //API token has a scope property that lists the scopes for which this token is allowed.
        //You can get subscription info
        bool HasSubscription(IAPI3Token token);
        IList<IDictionary<string, string>> GetSubscriptionInfo(IAPI3Token token);

        /// <summary>
        /// Takes a factory rather than an instance, unlike the logout setter below.
        /// </summary>
        void SetOpenIDLoginDialog(System.Func<IOpenIDLoginDialog> getLoginDialogFunc);
        void SetOpenIDLogoutDialog(IOpenIDLogoutDialog dialog);

        bool HaveOpenIDLoginDialog();
    }

    public interface IOpenIDLoginDialog
    {
        void SetContext(string context, string redirectBaseURL, string responseURI, bool isFamilySearch, bool refreshOnFirstStart);
        string GetResult(bool isVisible = true);

        void SetContext(string context, string redirectBaseURL, System.Func<int, System.Uri> getResponseURI, bool isFamilySearch);
        void ClearCacheOnStart();
    }

    public interface IOpenIDLogoutDialog
    {
        Task MakeLogout(string urlLogout, CancellationToken cancellationToken = default(CancellationToken));
        void DoEvents();
        bool ClearCookes(string host);
    }
}
