using FTM.Services;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService.Commands
{
    /// <summary>
    /// The result is a plain int, so unlike the Fenbera-gated commands there is no null fallback.
    /// </summary>
    public class GetRecordStatusCommand : CommandWithCallback<ISearchService, int>
    {
        // Public Methods (1)

        public GetRecordStatusCommand(ISearchService service, int timeout, int providerId, string moniker, PersonType context, CallbackType callback)
            : base(service, timeout, callback)
        {
            _providerId = providerId;
            _moniker = moniker;
            _context = context;
        }

        // Protected Methods (1)

        protected override int DoCallService()
        {
            // Argument order is provider, moniker, context, the same order SetRecordStatusCommand
            // uses.
            return Service.GetRecordStatus(_providerId, _moniker, _context);
        }

        // Data Members (3)

        private int _providerId;
        private string _moniker;
        private PersonType _context;
    }
}
