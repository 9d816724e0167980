/*
 * Adds per-call timeouts to the DNA-kit and tree-link calls by running each through a command
 * object against a shared AsyncService instance. It returns the command's result only when the
 * returned pair reports success, and null otherwise.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands.Async;
using WebServiceProxies.FenberaWebSite.Response;
using WebServiceProxies.SearchAsyncService.Commands.AnestryWeb;

namespace WebServiceProxies.SearchAsyncService.FenberaWeb
{
    public class AsyncServiceProxy : ServiceProxy<IAsyncService>, IAsyncServiceProxy
    {
        public AsyncServiceProxy() : base(new AsyncService())
        {
        }

        public async Task<GetDnaKitsResponse> GetDnaKitsAsync(int timeout, CancellationToken cancellationToken)
        {
            // Fails fast with OperationCanceledException if the token is already cancelled, before
            // any command starts.
            cancellationToken.ThrowIfCancellationRequested();
            var response = await new GetDnaKitsAsyncCommand(Service, timeout).Execute(cancellationToken);
            return response.Item1 ? response.Item2 : null;
        }

        public async Task<GetTreeLinkDetailsResponse> GetTreeLinkDetailsAsync(int timeout, string dnaKitGuid, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            var response = await new GetTreeLinkDetailsAsyncCommand(Service, timeout, dnaKitGuid).Execute(cancellationToken);
            return response.Item1 ? response.Item2 : null;
        }

    }
}
