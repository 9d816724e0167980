using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.API3.ServiceProvider
{
    /// <summary>
    /// Asks the tree service for the persons RequestData names, with the parts it asks for.
    /// Exceptions reach the caller.
    /// </summary>
    public class GetPersonsServiceProvider
    {
        public GetPersonsRequest RequestData { get; set; }

        public GetPersonsResponse SendRequest()
        {
            var restRequest = new API3GetPersonsRequest
            {
                PersonGids = RequestData?.PersonGids,
                Options = RequestData?.Options,
                FieldsToDownload = RequestData?.FieldsToDownload ?? FieldsToDownload.None
            };
            return new BaseServiceProvider<GetPersonsRequest, GetPersonsResponse>(restRequest, restRequest).SendRequest();
        }
    }
}
