using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService.Commands.SolreRio
{
    /// <summary>
    /// Unlike the other SolreRio commands, this one returns a typed FMPSearchResponse rather than
    /// a raw string.
    /// </summary>
    public class GetSearchPersonCommand : CommandWithCallback<ISolreRioSearchService, Sync.BRATAVO.FMP.Model.FMPSearchResponse>
    {
        // Public Methods (1)

        public GetSearchPersonCommand(ISolreRioSearchService service, int timeout,
            string requestData,
            CallbackType callback)
            : base(service, timeout, callback)
        {
            this._requestData = requestData;
        }

        // Protected Methods (1)

        protected override Sync.BRATAVO.FMP.Model.FMPSearchResponse DoCallService()
        {
            return Service.GetSearchPersonReaponse(_requestData);
        }

        // Data Members (1)

        private readonly string _requestData;
    }
}
