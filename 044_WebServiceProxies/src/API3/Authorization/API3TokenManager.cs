/*
 * Hands out a usable token through an IOAuthProvider. It returns the stored token while it is
 * still valid. Otherwise it tries a provider refresh up to three times with growing waits. If the
 * server answers 401 or 403, it logs in again with the caller's user name and password instead.
 * The remaining methods forward to the provider, and the static helpers classify a token's state.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using FTM.Shared;
using WebServiceProxies.API3.Exception;
using InstallerLib;
using Microsoft.Win32;
using TaldaTor.Shared;


namespace WebServiceProxies.API3.Authorization
{
  public class API3TokenManager
  {
    private IOAuthProvider _tokenProvider = null;
    public API3TokenManager(IOAuthProvider provider)
    {
      _tokenProvider = provider;
    }

    public void SetAPI3LoginDialog(Func<IOpenIDLoginDialog> getLoginDialogFunc)
    {
      if (_tokenProvider != null)
      {
        _tokenProvider.SetOpenIDLoginDialog(getLoginDialogFunc);
      }
    }

    public void SetAPI3LogoutDialog(IOpenIDLogoutDialog dialog)
    {
      _tokenProvider?.SetOpenIDLogoutDialog(dialog);
    }

    public IAPI3Token GetToken(UserNameSecurityToken securityToken, bool forceRefresh = false)
    {
      return GetToken(securityToken, out var _, forceRefresh);
    }

    public IAPI3Token GetToken(UserNameSecurityToken securityToken, out bool needUIForInitialize, bool forceRefresh = false)
    {
      needUIForInitialize = false;
      var token = _tokenProvider.LoadToken();

      if (token == null)
        return null;

      // forceRefresh skips the validity check, so even a valid token goes through a refresh.
      if (!forceRefresh && IsValidToken(token as API3Token))
        return token;

      // The wait starts at 1 second and is tripled before each sleep. Attempt 0 fails, then a 3 s
      // wait; attempt 1 fails, then a 9 s wait; if attempt 2 fails, the catch logs out and returns
      // null.
      var retryCount = 0;
      var sleepTime = TimeSpan.FromSeconds(1);
      while (retryCount < 3)
      {
        try
        {
          // A token that can't be refreshed throws ArgumentException. The general catch below then
          // treats it as one more failed attempt.
          if (!IsCanBeRefreshed(token as API3Token)) throw new ArgumentException();

          return _tokenProvider.RefreshToken(token);
        }
        catch (WebException ex) when (ex.Response is HttpWebResponse response && (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden))
        {
          return UpdateRefreshToken(securityToken, ref needUIForInitialize);
        }
        catch
        {
          // Gives up at once, without logging out, if FTMSecurity has not been initialized.
          if (!FTMSecurity.WasInited)
          {
            return null;
          }
          if(retryCount == 2)
          {
            Logout();
            return null;
          }
        }

        retryCount++;
        sleepTime = TimeSpan.FromMilliseconds(sleepTime.TotalMilliseconds * 3);
        Thread.Sleep(sleepTime);
      }
      return null;
    }

    private IAPI3Token UpdateRefreshToken(UserNameSecurityToken securityToken, ref bool needUIForInitialize)
    {
      // Without credentials there is nothing to log in with.
      if (securityToken == null) return null;

      IAPI3Token token;
      try
      {
        token = GetToken(securityToken.UserName, securityToken.Password);
      }
      catch
      {
        if (FTMSecurity.WasInited)
        {
          Logout();
        }
        token = null;
      }

      // Sets needUIForInitialize only when the login produced no token and FTMSecurity was never
      // initialized. This tells the caller that interactive login is needed.
      if (token == null && !FTMSecurity.WasInited)
      {
        needUIForInitialize = true;
      }

      return token;
    }

    public void Logout()
    {
      _tokenProvider.Logout();
    }

    public IAPI3Token GetToken(string login, string password)
    {
      return _tokenProvider.ReceivingToken(login, password);
    }

    public bool HasSubscription(IAPI3Token token)
    {
      return _tokenProvider.HasSubscription(token);
    }

    public IList<IDictionary<string, string>> GetSubscriptionInfo(IAPI3Token token)
    {
      return _tokenProvider.GetSubscriptionInfo(token);
    }

    private static bool IsValidToken(API3Token token)
    {
      if (token == null)
        return false;

      return token.IsValid;
    }
    /// <summary>
    /// True when the token is valid now or can still be refreshed. A null token gives false.
    /// </summary>
    public static bool IsValidTokenTime(API3Token token)
    {
      if (IsValidToken(token))
        return true;

      return IsCanBeRefreshed(token);
    }

    /// <summary>
    /// Expired means the access token is no longer valid but the refresh token still is. A null
    /// token gives false.
    /// </summary>
    public static bool IsTokenExpired(API3Token token)
    {
      if (token == null)
        return false;
      return !token.IsValid && token.Refreshable;
    }

    private static bool IsCanBeRefreshed(API3Token token)
    {
      if (token == null)
        return false;

      return token.Refreshable;
    }

  }
}
