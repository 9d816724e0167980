/*
 * Async command that fetches tree-link details for one DNA kit. The kit identifier captured at
 * construction is its only request data, and DoCallService passes it, with the caller's
 * cancellation token, to GetTreeLinkDetailsAsync.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.SmartClient.Library.Commands.Async;
using WebServiceProxies.FenberaWebSite;
using WebServiceProxies.FenberaWebSite.Response;
using WebServiceProxies.SearchAsyncService.FenberaWeb;

namespace WebServiceProxies.SearchAsyncService.Commands.AnestryWeb
{
    public class GetTreeLinkDetailsAsyncCommand : AsyncServiceCommand<IAsyncService, GetTreeLinkDetailsResponse>
    {
        public GetTreeLinkDetailsAsyncCommand(IAsyncService service, int timeout, string dnaKitGuid)
            :
                base(service, timeout)
        {
            _dnaKitGuid = dnaKitGuid;
        }

        protected override Task<GetTreeLinkDetailsResponse> DoCallService(CancellationToken cancellationToken)
        {
            return Service.GetTreeLinkDetailsAsync(_dnaKitGuid, cancellationToken);
        }

        /// <summary>
        /// This field is fixed for the command's lifetime, so each kit needs its own command
        /// instance.
        /// </summary>
        private readonly string _dnaKitGuid;
    }
}
