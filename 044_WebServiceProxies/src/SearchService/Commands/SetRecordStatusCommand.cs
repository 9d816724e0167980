/*
 * Callback command that writes a status for one record, named by provider id, moniker and person
 * context, through SetRecordStatus. The service call returns nothing, so the command reports true
 * once it completes and relies on exceptions to signal failure.
 */
using FTM.Services;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService.Commands
{
    public class SetRecordStatusCommand : CommandWithCallback<ISearchService, bool>
    {
        // Public Methods (1)

        public SetRecordStatusCommand(ISearchService service, int timeout, int providerId, string moniker, PersonType context, int status, CallbackType callback)
            : base(service, timeout, callback)
        {
            _providerId = providerId;
            _moniker = moniker;
            _context = context;
            _status = status;
        }

        // Protected Methods (1)

        protected override bool DoCallService()
        {
            // A false result never occurs; a failed write shows up only as an exception from this
            // call.
            Service.SetRecordStatus(_providerId, _moniker, _context, _status);
            return true; // if we don't cause an error to be thrown, assume success
        }

        // Data Members (4)

        private int _providerId;
        private string _moniker;
        private PersonType _context;
        private int _status;
    }
}
