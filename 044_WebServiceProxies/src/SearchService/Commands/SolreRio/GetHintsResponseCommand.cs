/*
 * Callback command for a SolreRio hints request: the stored request string goes to
 * GetHintsResponse, and the string reply becomes the command's result.
 */
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService.Commands.SolreRio
{
    public class GetHintsResponseCommand : CommandWithCallback<ISolreRioSearchService, string>
    {
        // Public Methods (1)

        public GetHintsResponseCommand(ISolreRioSearchService service, int timeout,
            string requestData, CallbackType callback)
            : base(service, timeout, callback)
        {
            this._requestData = requestData;
        }

        // Protected Methods (1)

        protected override string DoCallService()
        {
            // This calls the plural GetHintsResponse; the single-hint command uses GetHintResponse
            // instead.
            return Service.GetHintsResponse(_requestData);
        }

        // Data Members (1)

        private readonly string _requestData;
    }
}
