/*
 * Callback command for a single SolreRio hint request: the request string kept from construction
 * is sent to GetHintResponse, and its string reply is the result.
 */
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService.Commands.SolreRio
{
    public class GetHintResponseCommand : CommandWithCallback<ISolreRioSearchService, string>
    {
        // Public Methods (1)

        public GetHintResponseCommand(ISolreRioSearchService service, int timeout,
            string requestData, CallbackType callback)
            : base(service, timeout, callback)
        {
            this._requestData = requestData;
        }

        // Protected Methods (1)

        protected override string DoCallService()
        {
            // This calls the singular GetHintResponse, not the GetHintsResponse used by the
            // sibling command.
            return Service.GetHintResponse(_requestData);
        }

        // Data Members (1)

        private readonly string _requestData;
    }
}
