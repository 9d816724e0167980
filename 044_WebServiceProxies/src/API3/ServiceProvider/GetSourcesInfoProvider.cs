/*
 * Fetches citation sources for a list of ids in batches of 50, sending one request per batch in
 * turn and adding every returned source to one list. A failed batch contributes only what an API
 * error response still carries. Any other exception drops that batch without stopping the others.
 */
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using System;
using System.Collections.Generic;
using Sync.BRATAVO.Model;
using WebServiceProxies.API3.Exception;

namespace WebServiceProxies.API3.ServiceProvider
{
    public static class GetSourcesInfoProvider
    {
        public static IEnumerable<CitationSource> GetSourcesInfo(List<Gid> sourceIdList)
        {
            const int packSourcesCount = 50;
            List<CitationSource> sourceCollection = new List<CitationSource>();
            Action<List<Gid>> actionGetSource = new Action<List<Gid>>((List<Gid> listSourcesGid) => 
            {
                const string serviceResourceUri = "/btas/person/getcitationsources";
                var restRequest = new API3PostRequest(serviceResourceUri);
                var requestData = new GetCitationSourcesRequest(listSourcesGid);
                var provider = new BaseServiceProvider<GetCitationSourcesRequest, GetCitationSourcesResponse>(restRequest, requestData);

                GetCitationSourcesResponse resultRequestSources;
                try 
                {
                    resultRequestSources = provider.SendRequest();
                }
                catch (API3ResponseException<GetCitationSourcesRequest, GetCitationSourcesResponse> apiEx) 
                {
                    var Id = Guid.NewGuid();
                    resultRequestSources = apiEx.Response;
                }
                catch (System.Exception)
                {
                    resultRequestSources = null;
                }

                if (resultRequestSources?.Container?.Sources?.Count > 0)
                {
                    sourceCollection.AddRange(resultRequestSources.Container.Sources);
                }
            });

            int count = packSourcesCount;
            int i = 0;
            // With 120 ids, the batches at 0 and 50 are sent here; at i 100 the sum 150 reaches
            // the count, the loop breaks and the last 20 ids go below. With exactly 100 ids the
            // loop sends ids 0 to 49 and the final 50 are sent below.
            for (; i < sourceIdList.Count; i += count)
            {
                if ((i + count) >= sourceIdList.Count)
                {
                    break;
                }
                actionGetSource(sourceIdList.GetRange(i, count));
            }

            // Sends the remaining ids; for an empty list i stays 0 and nothing is sent.
            if (i < sourceIdList.Count)
            {
                actionGetSource(sourceIdList.GetRange(i, sourceIdList.Count - i));
            }

            return sourceCollection;
        }
    }
}
