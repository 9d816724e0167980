/*
 * Entry point for FamilySearch async calls. Each method checks the cancellation token, builds the
 * matching async command around one shared AsyncServiceApi3 and the caller's timeout, and returns
 * the command's Execute result as a (bool, RestResponse) tuple. A new command is created for each
 * call, while the service object lives as long as the proxy.
 */
using System.Threading;
using System.Threading.Tasks;
using System;
using WebServiceProxies.FamilySearch;
using WebServiceProxies.SearchAsyncService.Commands.FamilySearch;
using WebServiceProxies.SearchAsyncService.FamilySearch;

namespace WebServiceProxies.SearchAsyncService.FamilySearch
{
    public class AsyncServiceProxy : IAsyncServiceProxy
    {
        /// <summary>
        /// Created once per proxy and shared by every command that this proxy builds.
        /// </summary>
        private readonly IAsyncService _service = new AsyncServiceApi3();

        public async Task<Tuple<bool, Sync.BRATAVO.RestResponse>> GetSearchPersonResponseAsync(int timeout, string searchRequestData, CancellationToken cancellationToken)
        {
            // A token that is already cancelled stops the call before any command is built;
            // because this method is async, the exception ends up in the returned task.
            cancellationToken.ThrowIfCancellationRequested();
            return await new GetSearchPersonResponseAsyncCommand(_service, timeout, searchRequestData).Execute(cancellationToken);
        }

        public Task<Tuple<bool, Sync.BRATAVO.RestResponse>> GetMatchPersonResponseAsync(
            int timeout, string searchRequestData, IRequestLogging logObject, CancellationToken cancellationToken)
        {
            // This method is not async, so an already cancelled token throws straight to the
            // caller instead of giving a cancelled task. Urgency is fixed to false here.
            cancellationToken.ThrowIfCancellationRequested();
            return new GetMatchPersonResponseAsyncCommand(_service, timeout, searchRequestData, logObject, false).Execute(cancellationToken);
        }

        public Task<Tuple<bool, Sync.BRATAVO.RestResponse>> GetMatchPersonResponseAsync2(
            int timeout, string searchRequestData, IRequestLogging logObject, CancellationToken cancellationToken, bool isUrgent)
        {
            // This works like GetMatchPersonResponseAsync except that the caller chooses the
            // urgency flag. For example, true reaches MatchPersonAsyncProvider.SendRequestAsync as
            // its second argument.
            cancellationToken.ThrowIfCancellationRequested();
            return new GetMatchPersonResponseAsyncCommand(_service, timeout, searchRequestData, logObject, isUrgent).Execute(cancellationToken);
        }

        public async Task<Tuple<bool, Sync.BRATAVO.RestResponse>> GetPersonResponseAsync(int timeout, string searchRequestData, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return await new GetPersonResponseAsyncCommand(_service, timeout, searchRequestData).Execute(cancellationToken);
        }

        public async Task<Tuple<bool, Sync.BRATAVO.RestResponse>> GetPersonMatchesResponseAsync(int timeout, string familySearchPersonId, CancellationToken cancellationToken, bool isUrgent)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return await new GetPersonMatchesResponseAsyncCommand(_service, timeout, familySearchPersonId, isUrgent).Execute(cancellationToken);
        }
    }
}
