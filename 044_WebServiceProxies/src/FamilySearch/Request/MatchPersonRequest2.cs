/*
 * Describes a POST to the tree matches endpoint with a GEDCOM X JSON body and an Atom XML reply,
 * and relays the sender's logging callbacks to an optional logger. MatchPersonAsyncProvider builds
 * it and supplies the body as separate rest data. SendRequestAsyncInternal finds the callbacks by
 * casting the request to IRequestLogging.
 */
using System.Net;
using Sync.BRATAVO;
using Sync.BRATAVO.Model;
using FTM.Shared;

namespace WebServiceProxies.FamilySearch.Request
{
    public class MatchPersonRequest2 : IRestRequest, IRequestLogging
    {
        public string Method => "POST";

        public int Timeout => 180000;

        public string Accept => "application/atom+xml";

        public string ContentType => "application/x-gedcomx-v1+json";

        readonly string _requestData;
        /// <summary>
        /// May be null, in which case each forwarding method does nothing.
        /// </summary>
        private readonly IRequestLogging _logObject;

        public MatchPersonRequest2(string requestData, IRequestLogging logObject)
        {
            _requestData = requestData;
            _logObject = logObject;
        }

        /// <summary>
        /// The URL has no query or person id, so the POST body carries everything that is matched.
        /// </summary>
        public string EndPoint => $"https://{(Utils.IsUseDebugFSServer() ? "apibeta" : "api")}.familysearch.org/platform/tree/matches";

        public string RedirectedURL { get; set; }

        public bool NeedAcceptLanguage => false;
        
        public BaseResponse Deserialize(IRestResponse restResponse)
        {
            return null;
        }

        // Fires before request
        public void RequestWillSend()
        {
            _logObject?.RequestWillSend();
        }

        // Fires after successful completion of request
        public void RequestDidComplete(HttpWebResponse response)
        {
            _logObject?.RequestDidComplete(response);
        }

        // Fires after request failure
        public void RequestDidFail(WebException e)
        {
            _logObject?.RequestDidFail(e);
        }
    }
}
