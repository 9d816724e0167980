/*
 * Callback command that lists records by status for one provider and person context. The provider
 * id, context and status are stored at construction and passed to GetRecordsByStatus, whose string
 * array is the result.
 */
using FTM.Services;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService.Commands
{
    public class GetRecordsByStatusCommand : CommandWithCallback<ISearchService, string[]>
    {
        // Public Methods (1)

        public GetRecordsByStatusCommand(ISearchService service, int timeout, int providerId, PersonType context, int status, CallbackType callback)
            : base(service, timeout, callback)
        {
            _providerId = providerId;
            _context = context;
            _status = status;
        }

        // Protected Methods (1)

        protected override string[] DoCallService()
        {
            // The status is a plain int, and this command does not check its value before sending
            // it.
            return Service.GetRecordsByStatus(_providerId, _context, _status);
        }

        // Data Members (3)

        private int _providerId;
        private PersonType _context;
        private int _status;
    }
}
