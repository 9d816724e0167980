/*
 * Synchronous callback counterpart of the Solrerio async match command. It keeps a pair of request
 * strings, sends them to GetMatchPersonResponse, and returns the raw string reply rather than a
 * RestResponse.
 */
using System;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService.Commands.SolreRio
{
    public class GetMatchPersonResponseCommand : CommandWithCallback<ISolreRioSearchService, string>
    {
        // Public Methods (1)

        public GetMatchPersonResponseCommand(ISolreRioSearchService service, int timeout,
            Tuple<string, string> requestData,
            CallbackType callback)
            : base(service, timeout, callback)
        {
            this._requestData = requestData;
        }

        // Protected Methods (1)

        protected override string DoCallService()
        {
            // The tuple is passed as a whole; this command does not look at either element.
            return Service.GetMatchPersonResponse(_requestData);
        }


        // Data Members (1)

         private readonly Tuple<string, string> _requestData;
    }
}
