/*
 * Fetches citation repositories for a list of ids with one request to the getcitationrepositories
 * endpoint, with no batching. The result is always a list: it is empty when the id list is null or
 * empty, when the call throws, or when the response holds no repositories.
 */
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using System;
using System.Collections.Generic;
using Sync.BRATAVO.Model;

namespace WebServiceProxies.API3.ServiceProvider
{
    public static class GetRepositoriesInfoProvider
    {
        public static IEnumerable<CitationRepository> GetRepositoriesInfo(List<Gid> repositoryIdList)
        {
            List<CitationRepository> repositoryCollection = new List<CitationRepository>();
            if (repositoryIdList?.Count > 0)
            {
                const string serviceResourceUri = "/btas/person/getcitationrepositories";
                var restRequest = new API3PostRequest(serviceResourceUri);
                var requestData = new GetCitationRepositoriesRequest(repositoryIdList);
                var provider = new BaseServiceProvider<GetCitationRepositoriesRequest, GetCitationRepositoriesResponse>(restRequest, requestData);

                GetCitationRepositoriesResponse resultRequestRepositories;
                try
                {
                    resultRequestRepositories = provider.SendRequest();
                }
                catch (System.Exception)
                {
                    // Every exception, whether an API error or not, is swallowed here and leads to
                    // an empty result.
                    resultRequestRepositories = null;
                }

                if (resultRequestRepositories?.Container?.Repositories?.Count > 0)
                {
                    repositoryCollection.AddRange(resultRequestRepositories.Container.Repositories);
                }
            }

            return repositoryCollection;
        }
    }
}
