/*
 * Wraps a hint push for one provider and a set of people as a command with a bool result. The
 * arguments are stored at construction and passed on unchanged when DoCallService runs.
 */
using FTM.Services;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService.Commands
{
    public class PushHintsCommand : CommandWithCallback<ISearchService, bool>
    {
        private int _providerId;
        private PersonType[] _people;

        public PushHintsCommand(
            ISearchService service,
            int timeout,
            int providerId,
            PersonType[] people,
            CallbackType callback)
            : base(service, timeout, callback)
        {
            _providerId = providerId;
            _people = people;
        }

        protected override bool DoCallService()
        {
            Service.PushHints(_providerId, _people);
            // True is returned whenever PushHints returns normally; if it throws, no value comes
            // back from here.
            return true;
        }
    }
}
