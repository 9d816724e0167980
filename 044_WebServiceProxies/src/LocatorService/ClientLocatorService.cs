/*
 * Calls the remote locator service through WCF, one short-lived channel per operation. Each method
 * first sets up credentials through FTMSecurity. It then creates a channel with the current
 * Timeout, makes one remote call, and closes the channel before returning the result. If anything
 * throws, a faulted channel is aborted and the exception is rethrown unchanged. The first
 * credential flag depends only on whether the endpoint id is in endpointsRequiringAuthentication.
 */
using System;
using System.Linq;
using System.ServiceModel;
using FTM.Shared;
using FTM.Services;
using FTM.Services.Wcf;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.LocatorService
{
  /// <summary>
  /// Summary description for ClientLocatorService
  /// </summary>
  public class ClientLocatorService : ClientService, ILocatorService, ISupportsTimeout
  {

    #region Constants

    /// <summary>
    /// Ids are matched by exact, case-sensitive string equality. For an id in this list,
    /// EstablishCredentials gets false as its first argument, and for any other id it gets true.
    /// For example, "SYNCTREES" gives false and "synctrees" gives true.
    /// </summary>
    private static string[] endpointsRequiringAuthentication = new string[]{
      "IGNOREDRECORDS",
      "ONLINETREES",
      "IMAGE",
      "IMAGE_MISSING",
      "IMAGE_SYNC",
      "IMAGE_MERGE",
      "SYNCTREES",
      "SYNCINIT",
      "TREESHARE",
      "SYNCMEDIAINFO"
      };

    #endregion

    #region Constructors

    public ClientLocatorService()
		{
		}

    #endregion

    #region Members

    #region LocatorService Members

    /// <summary>
    /// Calls the "GetEndpoint" service operation.
    /// </summary>
    public EndpointType GetEndpoint(string id, byte[] data)
    {
      FTM.Services.Wcf.ILocatorService proxy = null;
      EndpointType result = null;

      try
      {
        // Credentials are set before the channel is created, so the new channel is built after
        // them.
        FTMSecurity.EstablishCredentials(!endpointsRequiringAuthentication.Contains(id), true);
        // A new channel on each call; no channel is kept between calls.
        proxy = ServiceFactory.CreateLocatorService(Timeout);
        result = proxy.GetEndpoint(id, data);
        ((IClientChannel)proxy).Close();
      }
      catch
      {
        // proxy is still null if credential setup or channel creation threw, so there is nothing
        // to clean up. Only a Faulted channel is aborted, since Close on it would throw again.
        if (proxy != null && ((IClientChannel)proxy).State == CommunicationState.Faulted)
        {
          ((IClientChannel)proxy).Abort();
        }
        throw;
      }
      // Reached only after the remote call and Close both succeeded.
      return result;
    }

    /// <summary>
    /// Calls the "GetEndpoints" service operation.
    /// </summary>
    public EndpointType[] GetEndpoints(string id, byte[] data)
    {
      FTM.Services.Wcf.ILocatorService proxy = null;
      EndpointType[] result = null;

      try
      {
        // Same credential, channel and cleanup sequence as GetEndpoint, with an array result.
        FTMSecurity.EstablishCredentials(!endpointsRequiringAuthentication.Contains(id), true);
        proxy = ServiceFactory.CreateLocatorService(Timeout);
        result = proxy.GetEndpoints(id, data);
        ((IClientChannel)proxy).Close();
      }
      catch
      {
        if (proxy != null && ((IClientChannel)proxy).State == CommunicationState.Faulted)
        {
          ((IClientChannel)proxy).Abort();
        }
        throw;
      }
      return result;
    }

    /// <summary>
    /// Calls the "RefreshEndpoint" service operation.
    /// </summary>
    public EndpointType RefreshEndpoint(string id, EndpointType endpoint)
    {
      FTM.Services.Wcf.ILocatorService proxy = null;
      EndpointType result = null;

      try
      {
        // Same sequence again; the endpoint id still decides the credential flag.
        FTMSecurity.EstablishCredentials(!endpointsRequiringAuthentication.Contains(id), true);
        proxy = ServiceFactory.CreateLocatorService(Timeout);
        result = proxy.RefreshEndpoint(id, endpoint);
        ((IClientChannel)proxy).Close();
      }
      catch
      {
        if (proxy != null && ((IClientChannel)proxy).State == CommunicationState.Faulted)
        {
          ((IClientChannel)proxy).Abort();
        }
        throw;
      }
      return result;
    }

  #endregion

    #endregion

  }

}
