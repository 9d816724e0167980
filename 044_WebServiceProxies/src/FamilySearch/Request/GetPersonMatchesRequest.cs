/*
 * Describes a GET for the record matches of one tree person. The URL carries the person id plus
 * fixed collection, count and confidence query values, and the host switches to apibeta whenever
 * Utils.IsUseDebugFSServer() is true at the time EndPoint is read.
 */
using Sync.BRATAVO;
using Sync.BRATAVO.Model;
using FTM.Shared;

namespace WebServiceProxies.FamilySearch.Request
{
    public class GetPersonMatchesRequest: IRestRequest
    {
        public string Method => "GET";

        /// <summary>
        /// PrepareRequest sets this as HttpWebRequest.Timeout, which is in milliseconds, so the
        /// limit is 180 seconds.
        /// </summary>
        public int Timeout => 180000;

        public string Accept => "application/x-gedcomx-atom+json";

        public string ContentType => null;

        readonly string _personId;

        public GetPersonMatchesRequest(string personId)
        {
            _personId = personId;
        }

        public string EndPoint => $"https://{(Utils.IsUseDebugFSServer()? "apibeta":"api")}.familysearch.org/platform/tree/persons/{_personId}/matches?collection={Collection}&count={Count}&confidence={Confidence}";

        public string RedirectedURL { get; set; }
        public bool NeedAcceptLanguage => false;

        private string Collection => "https://familysearch.org/platform/collections/records";

        private int Count => 100;
        
        private int Confidence => 4;
    }
}
