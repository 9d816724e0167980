using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.SmartClient.Library.Commands.Async;
using Sync.BRATAVO.Model;
using WebServiceProxies.SearchAsyncService.Fenbera;

namespace WebServiceProxies.SearchAsyncService.Commands.Fenbera
{
    /// <summary> Async processing service command. </summary>
    public class GetHintCountAsyncCommand : AsyncServiceCommand<IAsyncServiceApi3, GetPersonHintCountsResponse>
    {
        /// <summary>
        /// Held for the command's lifetime and passed unchanged to the service each time the
        /// command calls it.
        /// </summary>
        private readonly GetPersonHintCountsRequest _request;
        /// <summary> Initializes a new instance of the <see cref="GetHintCountAsyncCommand"/> class. </summary>
        /// <param name="service">The async service.</param>
        /// <param name="timeout">The timeout.</param>
        public GetHintCountAsyncCommand(IAsyncServiceApi3 service, int timeout, GetPersonHintCountsRequest request) : base(service, timeout)
        {
            _request = request;
        }
        /// <summary> Processing command service. </summary>
        protected override Task<GetPersonHintCountsResponse> DoCallService(CancellationToken cancellationToken)
        {
            // The command only forwards the stored request. The service returns null when the
            // counts are empty or every person is still in process.
            return Service.GetHintCountAsync(_request, cancellationToken);
        }
    }
}
