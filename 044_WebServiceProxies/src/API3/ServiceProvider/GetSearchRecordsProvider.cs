/*
 * Collects document identifiers from "guid:ssrc" strings and posts them as one documents request,
 * returning the raw response text. AddGid can be called any number of times before sending, and
 * each valid string appends one Document to a shared list. PrepareRequest attaches that list to
 * the request and serializes it as the body. SendRequest returns the response Content unparsed.
 */
using Newtonsoft.Json;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using System;
using System.Collections.Generic;

namespace WebServiceProxies.API3.ServiceProvider
{
    public class GetSearchRecordsProvider : RestServiceProvider
    {
        #region Protected var
        /// <summary>
        /// Assigned directly to the request's Documents in PrepareRequest, so gids added after
        /// preparation still change that list.
        /// </summary>
        protected readonly List<Document> _documents = new List<Document>();
        #endregion
        #region Constructor
        public GetSearchRecordsProvider()
            : base("Fenbera")
        {
        }
        #endregion

        public void AddGid(string gidToAdd)
        {
            // adding in this way since AddGid could be called repeatedly. returning silently when
            // error case allows client to not have to validate all the time.
            if (string.IsNullOrWhiteSpace(gidToAdd))
            {
                return;
            }

            // Example: "123:45" gives guid "123" and ssrc "45". "123:45:x" is also accepted and
            // its third segment is ignored, while "123" or "1:2:3:4" are dropped.
            string[] split = gidToAdd.Split(':');
            if (split == null || split.Length < 2 || split.Length > 3)
            {
                return;
            }

            string ssrc = string.Empty;
            string guid = string.Empty;
            // After the length check this branch is always taken; the defaults above only matter
            // if that check changes.
            if (split.Length >= 2)
            {
                guid = split[0];
                ssrc = split[1];
            }

            int ssrcInt = 0;
            // Both parts must parse as integers, the first as a 64-bit value and the second as a
            // 32-bit value; otherwise nothing is added.
            if (!Int32.TryParse(ssrc, out ssrcInt))
            {
                return;
            }

            long guidLong = 0;
            if (!Int64.TryParse(guid, out guidLong))
            {
                return;
            }

            // The Document constructor takes the ssrc first, so "123:45" becomes Document(45,
            // 123). Duplicate gids are not filtered out.
            _documents.Add(new Document(ssrcInt, guidLong));
        }

        #region Overridden methods
        protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
        {
            UpdateSecurityCredentials();
            var documentsRequest = new API3DocumentsRequest();
            documentsRequest.Documents = _documents;
            restRequest = documentsRequest;
            restData = new BaseRestData(JsonConvert.SerializeObject(documentsRequest));
        }
        #endregion

        /// <summary>
        /// Returns the JSON text as received, or null when there is no response.
        /// </summary>
        public string SendRequest()
        {
            RestResponse restResponse = GetResponse();
            if (restResponse == null)
            {
                return null;
            }

            return restResponse.Content;
        }
    }
}
