/*
 * Keeps one holder per provider-family string, created on first request under a static lock. Each
 * holder keeps the current security context. It runs reauthorization under its own lock, logging
 * in again through FTMSecurity and then reloading the context. The _reAuthorized flag is static,
 * so every holder shares it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using WebServiceProxies.API3.Exception;
using TaldaTor.Shared;

namespace WebServiceProxies.API3.Authorization
{
  internal sealed class SecurityContextHolder
  {
    private static readonly object InitializeLockObj = new object();
    private static int _reAuthorized = 0;
    private static IDictionary<string, SecurityContextHolder> _securityContexts = new Dictionary<string, SecurityContextHolder>();
    private readonly object _reAuthorizeLockObj = new object();
    private ISecurityContext _securityContext;

    /// <summary>
    /// The same family string always returns the same holder. A null key makes the dictionary throw
    /// ArgumentNullException.
    /// </summary>
    public static SecurityContextHolder GetInstance(string providerFamily)
    {
      lock (InitializeLockObj)
      {
        if (!_securityContexts.TryGetValue(providerFamily, out var context))
        {
          context = new SecurityContextHolder();
          _securityContexts.Add(providerFamily, context);
        }
        return context;
      }
    }

    private SecurityContextHolder() { }

    public void Reauthorize()
    {
      // Each caller clears the flag before waiting on the lock. A caller that was already waiting
      // when another set the flag to 1 finds it set and skips the login.
      Interlocked.Exchange(ref _reAuthorized, 0);
      lock (_reAuthorizeLockObj)
      {
        if (_reAuthorized == 0)
        {
          // Proceed with authorization only when the current token is still the one we hold
          if (FTMSecurity.GetCredentials()?.AuthToken?.AccessToken?.Equals(_securityContext.AuthToken.AccessToken) ?? true)
          {
            // With a known user name, the credentials are updated for that user. Otherwise a full
            // logout and login runs. A failure in either path throws the cancellation exception.
            if (_securityContext.UserName != null)
            {
              if (!FTMSecurity.UpdateCredentials(_securityContext.UserName, true))
              {
                throw new API3AuthorizationCancelledException("Authorization token exception");
              }
            }
            else
            {
              FTMSecurity.Logout();
              if (!FTMSecurity.Login(false))
              {
                throw new API3AuthorizationCancelledException("Authorization token exception");
              }
            }
            Interlocked.Exchange(ref _reAuthorized, 1);
          }
        }
        // The held context is reloaded from FTMSecurity in every path, including when the login
        // was skipped.
        _securityContext = FTMSecurity.GetCredentials();
      }
    }

    public ISecurityContext SecurityContext
    {
      set
      {
        _securityContext = value;
      }
      get
      {
        return _securityContext;
      }
    }
  }
}
