/*
 * Fetches search records for a set of hint-match monikers and returns the raw response text. The
 * constructor turns each moniker into a database id and person id pair, dropping any that do not
 * parse. PrepareRequest wraps the surviving pairs in an API3DocumentsRequest and serializes that
 * request object itself as the body.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FTM.Sync.Shared;
using Newtonsoft.Json;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using Document = Sync.BRATAVO.Model.Document;

namespace WebServiceProxies.API3.AsyncServiceProvider
{
    public class GetSearchRecordsAsyncProvider : RestAsyncServiceProvider
    {
        /// <summary>
        /// Built once in the constructor and reused unchanged on every retry.
        /// </summary>
        private readonly List<Document> _documents;

        public GetSearchRecordsAsyncProvider(IEnumerable<string> monikers) 
            : base("Fenbera")
        {
            // A null moniker sequence yields an empty list rather than an exception; unparsable
            // monikers become null and are filtered out, so the list never contains null.
            _documents = monikers?.Select(CreateDocument).Where(x => x != null).ToList() ?? new List<Document>();
        }

        private Document CreateDocument(string moniker)
        {
            string personMoniker;
            string databaseMoniker;
            // The moniker is split into a person part and a database part. Both parts must be
            // numeric: for example, a database part of "123" and a person part of "456789" give
            // Document(123, 456789). Text in either part returns null.
            GidHelper.ParseHintMatchMoniker(moniker, out personMoniker, out databaseMoniker);

            int databaseId;
            long personId;
            if (!int.TryParse(databaseMoniker, out databaseId)
                || !long.TryParse(personMoniker, out personId))
            {
                return null;
            }

            return new Document(databaseId, personId);
        }

        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();

            restRequest = new API3DocumentsRequest
            {
                Documents = _documents
            };
            // Unlike the other providers, the body is the serialized restRequest object carrying
            // the Documents list.
            restData = new BaseRestData(JsonConvert.SerializeObject(restRequest));
        }

        public async Task<string> SendRequestAsync(CancellationToken cancellationToken)
        {
            var result = await GetResponseAsync(cancellationToken);

            // Returns the unparsed content, or null when the base class gave up on authorization.
            return result?.Content;
        }
    }
}
