using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.SmartClient.Library.Commands.Async;
using Sync.BRATAVO.Model;
using WebServiceProxies.SearchAsyncService.Fenbera;

namespace WebServiceProxies.SearchAsyncService.Commands.Fenbera
{
    /// <summary> Async processing service command. </summary>
    public class UpdateHintsAsyncCommand : AsyncServiceCommand<IAsyncServiceApi3, UpdateHintsResponse>
    {
        /// <summary>
        /// A null request is accepted here. The service then returns null without sending anything.
        /// </summary>
        private readonly UpdateHintsRequest _request;
        /// <summary> Initializes a new instance of the <see cref="UpdateHintsAsyncCommand"/> class. </summary>
        /// <param name="service">The async service.</param>
        /// <param name="timeout">The timeout.</param>
        public UpdateHintsAsyncCommand(IAsyncServiceApi3 service, int timeout, UpdateHintsRequest request) : base(service, timeout)
        {
            _request = request;
        }
        /// <summary> Processing command service. </summary>
        protected override Task<UpdateHintsResponse> DoCallService(CancellationToken cancellationToken)
        {
            // Routes to UpdateHintsV3Async. The command name leaves out the version suffix.
            return Service.UpdateHintsV3Async(_request, cancellationToken);
        }
    }
}
