/*
 * Fetches tree persons for a set of person gids in a single request. Returns the persons from the
 * response, or null when there is no response or it has no container.
 */
using System.Collections.Generic;
using WebServiceProxies.API3.Exception;
using FTM.Sync.Shared;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Newtonsoft.Json;
using Person = Sync.BRATAVO.Model.Person;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.API3.ServiceProvider
{
    public static class GetPersonInfoProvider
    {
        public static IEnumerable<Person> GetTreePersonsInfo(IEnumerable<MemberTreePersonGid> personGids, GetPersonsOptions infoOptions)
        {
            API3GetPersonsRequest restRequest = new API3GetPersonsRequest();
            restRequest.PersonGids = new List<MemberTreePersonGid>();
            restRequest.PersonGids.AddRange(personGids);
            restRequest.Options = infoOptions;

            // The same request object is passed as both the REST request and the body to
            // serialize; errors from SendRequest are not caught here.
            var getPersonInfoResult = new BaseServiceProvider<GetPersonsRequest, GetPersonsResponse>(restRequest, restRequest).SendRequest();
            return getPersonInfoResult?.Container?.Persons;
        }
    }
}
