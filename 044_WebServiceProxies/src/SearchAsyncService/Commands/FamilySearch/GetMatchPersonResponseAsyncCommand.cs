/*
 * Async command for a FamilySearch person-match request. The constructor stores the request text,
 * a logging object and an urgency flag, and DoCallService hands all three, plus the cancellation
 * token, to IAsyncService.GetMatchPersonResponseAsync. The timeout goes only to the base command.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.SmartClient.Library.Commands.Async;
using WebServiceProxies.FamilySearch;
using WebServiceProxies.SearchAsyncService.FamilySearch;

namespace WebServiceProxies.SearchAsyncService.Commands.FamilySearch
{
    public class GetMatchPersonResponseAsyncCommand : AsyncServiceCommand<IAsyncService, Sync.BRATAVO.RestResponse>
    {
        public GetMatchPersonResponseAsyncCommand(IAsyncService service, int timeout, string requestData,
            IRequestLogging logObject, bool isUrgent)
            :
                base(service, timeout)
        {
            _requestData = requestData;
            _logObject = logObject;
            _isUrgent = isUrgent;
        }

        protected override Task<Sync.BRATAVO.RestResponse> DoCallService(CancellationToken cancellationToken)
        {
            // The argument order differs from the constructor: the token comes before the urgency
            // flag, to match the service signature.
            return Service.GetMatchPersonResponseAsync(_requestData, _logObject, cancellationToken, _isUrgent);
        }

        private readonly string _requestData;
        private readonly IRequestLogging _logObject;
        private readonly bool _isUrgent;
    }
}
