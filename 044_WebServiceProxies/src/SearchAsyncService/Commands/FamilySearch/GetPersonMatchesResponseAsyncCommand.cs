/*
 * Async command that asks a FamilySearch service for the matches of one person. It keeps the
 * person id and urgency flag given at construction and passes them to
 * GetPersonMatchesResponseAsync, with the cancellation token between them.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.SmartClient.Library.Commands.Async;
using WebServiceProxies.SearchAsyncService.FamilySearch;

namespace WebServiceProxies.SearchAsyncService.Commands.FamilySearch
{
    public class GetPersonMatchesResponseAsyncCommand : AsyncServiceCommand<IAsyncService, Sync.BRATAVO.RestResponse>
    {
        public GetPersonMatchesResponseAsyncCommand(IAsyncService service, int timeout, string familySearchPersonId, bool isUrgent)
            :
                base(service, timeout)
        {
            // The id is stored under a shorter name and forwarded unchanged as the first service
            // argument.
            _personId = familySearchPersonId;
            _isUrgent = isUrgent;
        }

        protected override Task<Sync.BRATAVO.RestResponse> DoCallService(CancellationToken cancellationToken)
        {
            return Service.GetPersonMatchesResponseAsync(_personId, cancellationToken, _isUrgent);
        }

        private readonly string _personId;
        private readonly bool _isUrgent;
    }
}
