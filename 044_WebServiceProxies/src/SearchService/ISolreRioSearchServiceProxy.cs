/*
 * Each method passes its result to a callback typed on ISolreRioSearchService instead of returning
 * it, and the interface inherits IDisposable.
 */
using System;
using Microsoft.Practices.SmartClient.Library.Commands;
using Sync.BRATAVO.Model;
using Sync.BRATAVO.FMP.Model;

namespace WebServiceProxies.SearchService
{
	 /// <summary>
	 /// Callback versions of ISolreRioSearchService, each taking a timeout.
	 /// </summary>
	 public interface ISolreRioSearchServiceProxy
        : IDisposable
    {
	   void GetMatchPersonResponse(int timeout, Tuple<string, string> searchRequestData, CommandWithCallback<ISolreRioSearchService, string>.CallbackType callback);
        void GetHintsResponse(int timeout, string searchRequestData, CommandWithCallback<ISolreRioSearchService, string>.CallbackType callback);
        void GetHintResponse(int timeout, string searchRequestData, CommandWithCallback<ISolreRioSearchService, string>.CallbackType callback);
        /// <summary>
        /// Pairs with the service's GetUpdateHintStateResponse, taking the same pair of strings.
        /// </summary>
        void GetUpdateStatusResponse(int timeout, Tuple<string, string> searchRequestData, CommandWithCallback<ISolreRioSearchService, string>.CallbackType callback);
        /// <summary>
        /// Pairs with the service's GetSearchPersonReaponse; its callback receives an
        /// FMPSearchResponse instead of a string.
        /// </summary>
        void GetSearchPersonResponse(int timeout, string searchRequestData, CommandWithCallback<ISolreRioSearchService, FMPSearchResponse>.CallbackType callback);
	 }
}
