/*
 * Declares FamilySearch calls that each take a request string and a CancellationToken and return a
 * Task of RestResponse; it inherits ISupportsTimeout and takes no timeout argument.
 */
using Sync.BRATAVO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchAsyncService.FamilySearch
{
    public interface IAsyncService : ISupportsTimeout
    {
	   Task<Sync.BRATAVO.RestResponse> GetSearchPersonResponseAsync(string requestData, CancellationToken cancellationToken);
        /// <summary>
        /// Only this call takes an IRequestLogging object; it and GetPersonMatchesResponseAsync
        /// alone take isUrgent.
        /// </summary>
        Task<Sync.BRATAVO.RestResponse> GetMatchPersonResponseAsync(string requestData, WebServiceProxies.FamilySearch.IRequestLogging logObject, CancellationToken cancellationToken, bool isUrgent);
        Task<Sync.BRATAVO.RestResponse> GetPersonResponseAsync(string requestData, CancellationToken cancellationToken);
        Task<Sync.BRATAVO.RestResponse> GetPersonMatchesResponseAsync(string requestData, CancellationToken cancellationToken, bool isUrgent);
    }
}
