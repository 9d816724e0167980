/*
 * Proxy counterparts of the FamilySearch async calls: each takes a leading int timeout and a
 * CancellationToken and returns a Task of a Tuple pairing a bool with the RestResponse.
 */
using System;
using Microsoft.Practices.SmartClient.Library.Commands;
using Sync.BRATAVO;
using FTM.Services;
using System.Threading;
using System.Threading.Tasks;

namespace WebServiceProxies.SearchAsyncService.FamilySearch
{
    public interface IAsyncServiceProxy
    {
	   Task<Tuple<bool, RestResponse>> GetSearchPersonResponseAsync(int timeout, string searchRequestData, CancellationToken cancellationToken);
        Task<Tuple<bool, RestResponse>> GetMatchPersonResponseAsync(int timeout, string searchRequestData, WebServiceProxies.FamilySearch.IRequestLogging logObject, CancellationToken cancellationToken);
        /// <summary>
        /// Same as GetMatchPersonResponseAsync plus an isUrgent flag, which lines up with the
        /// service's single match call that takes isUrgent.
        /// </summary>
        Task<Tuple<bool, RestResponse>> GetMatchPersonResponseAsync2(int timeout, string searchRequestData, WebServiceProxies.FamilySearch.IRequestLogging logObject, CancellationToken cancellationToken, bool isUrgent);
        Task<Tuple<bool, RestResponse>> GetPersonResponseAsync(int timeout, string searchRequestData, CancellationToken cancellationToken);
        /// <summary>
        /// Its string is named as a person id, not as request data like the other methods.
        /// </summary>
        Task<Tuple<bool, RestResponse>> GetPersonMatchesResponseAsync(int timeout, string familySearchPersonId, CancellationToken cancellationToken, bool isUrgent);
    }
}
