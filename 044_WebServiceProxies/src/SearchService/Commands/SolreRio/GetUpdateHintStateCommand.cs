/*
 * Callback command that passes a pair of request strings to the SolreRio service's
 * GetUpdateHintStateResponse and returns its string reply unchanged.
 */
using System;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService.Commands.SolreRio
{
    public class GetUpdateHintStateCommand : CommandWithCallback<ISolreRioSearchService, string>
    {
        // Public Methods (1)

        public GetUpdateHintStateCommand(ISolreRioSearchService service, int timeout,
            Tuple<string, string> requestData,
            CallbackType callback)
            : base(service, timeout, callback)
        {
            this._requestData = requestData;
        }

        // Protected Methods (1)

        protected override string DoCallService()
        {
            // Both tuple values are fixed once the command is built, since Tuple is immutable.
            return Service.GetUpdateHintStateResponse(_requestData);
        }


        // Data Members (1)

         private readonly Tuple<string, string> _requestData;
    }
}
