/*
 * Callback command that fetches the search template for one provider and a set of search criteria.
 * DoCallService passes both to GetTemplate and returns its SearchTemplateType.
 */
using FTM.Services;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace WebServiceProxies.SearchService.Commands
{
    public class GetTemplateCommand : CommandWithCallback<ISearchService, SearchTemplateType>
    {
        public GetTemplateCommand(ISearchService service, int timeout, int providerId, SearchCriteriaType criteria,
            CallbackType callback)
            : base(service, timeout, callback)
        {
            _providerId = providerId;
            _criteria = criteria;
        }

        protected override SearchTemplateType DoCallService()
        {
            // The criteria object is passed on as stored, with no null check in this command.
            return Service.GetTemplate(_providerId, _criteria);
        }

        private SearchCriteriaType _criteria;
        private int _providerId;
    }
}
