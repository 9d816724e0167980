/*
 * Synchronous SolreRio calls: match and hint-state updates take a pair of strings, the others a
 * single string; all return strings except the person search, which returns an FMPSearchResponse.
 */
using System;
using FTM.Services;
using Microsoft.Practices.SmartClient.Library.Commands;
using Sync.BRATAVO.FMP.Model;

namespace WebServiceProxies.SearchService
{
    public interface ISolreRioSearchService : ISupportsTimeout
    {
	   string GetMatchPersonResponse(Tuple<string, string> requestData);
        string GetHintsResponse(string requestData);
        string GetHintResponse(string requestData);
        string GetUpdateHintStateResponse(Tuple<string, string> requestData);
	   FMPSearchResponse GetSearchPersonReaponse(string requestData);
	 }
}
