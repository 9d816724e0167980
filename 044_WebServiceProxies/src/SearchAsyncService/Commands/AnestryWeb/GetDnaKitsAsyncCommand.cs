/*
 * Wraps a parameterless DNA-kit fetch as an async command. The constructor hands the service and
 * timeout to AsyncServiceCommand, and DoCallService forwards only the cancellation token, so the
 * command holds no request state of its own.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.SmartClient.Library.Commands.Async;
using WebServiceProxies.FenberaWebSite;
using WebServiceProxies.FenberaWebSite.Response;
using WebServiceProxies.SearchAsyncService.FenberaWeb;

namespace WebServiceProxies.SearchAsyncService.Commands.AnestryWeb
{
    public class GetDnaKitsAsyncCommand : AsyncServiceCommand<IAsyncService, GetDnaKitsResponse>
    {
        public GetDnaKitsAsyncCommand(IAsyncService service, int timeout)
            :
                base(service, timeout)
        {
        }

        /// <summary>
        /// The service's task is returned without being awaited here, so its result or fault stays
        /// inside that task.
        /// </summary>
        protected override Task<GetDnaKitsResponse> DoCallService(CancellationToken cancellationToken)
        {
            return Service.GetDnaKitsAsync(cancellationToken);
        }
    }
}
