/*
 * Describes a GET to the tree matches endpoint whose whole query string is the constructor
 * argument, with an Atom XML feed as the reply. The host is api or apibeta, depending on the
 * debug-server flag.
 */
using Sync.BRATAVO;
using Sync.BRATAVO.Model;
using FTM.Shared;

namespace WebServiceProxies.FamilySearch.Request
{
    public class MatchPersonRequest: IRestRequest
    {
        public string Method => "GET";

        public int Timeout => 180000;

        public string Accept => "application/atom+xml";

        public string ContentType => "application/xml; charset=utf-8";

        readonly string _requestData;

        public MatchPersonRequest(string requestData)
        {
            _requestData = requestData;
        }

        /// <summary>
        /// The argument follows the ? unchanged, so the caller must pass it already URL-encoded.
        /// </summary>
        public string EndPoint => $"https://{(Utils.IsUseDebugFSServer()? "apibeta":"api")}.familysearch.org/platform/tree/matches?{_requestData}";

        public string RedirectedURL { get; set; }

        public bool NeedAcceptLanguage => false;
        
        public BaseResponse Deserialize(IRestResponse restResponse)
        {
            return null;
        }
    }
}
