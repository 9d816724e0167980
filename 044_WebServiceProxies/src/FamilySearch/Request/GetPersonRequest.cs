/*
 * Describes a GET for one tree person, asking for the x-fs-v1 XML media type. The constructor
 * argument is the last path segment, and the host is chosen from the debug-server flag each time
 * EndPoint is read.
 */
using Sync.BRATAVO;
using Sync.BRATAVO.Model;
using FTM.Shared;

namespace WebServiceProxies.FamilySearch.Request
{
    public class GetPersonRequest: IRestRequest
    {
        public string Method => "GET";

        public int Timeout => 180000;

        public string Accept => "application/x-fs-v1+xml";

        public string ContentType => "application/x-fs-v1+xml; charset=utf-8";

        readonly string _requestData;

        public GetPersonRequest(string requestData)
        {
            _requestData = requestData;
        }

        /// <summary>
        /// The argument is inserted exactly as given, so the caller must pass a valid path segment.
        /// </summary>
        public string EndPoint => $"https://{(Utils.IsUseDebugFSServer()? "apibeta":"api")}.familysearch.org/platform/tree/persons/{_requestData}";

        public string RedirectedURL { get; set; }

        public bool NeedAcceptLanguage => false;
        
        public BaseResponse Deserialize(IRestResponse restResponse)
        {
            return null;
        }
    }
}
