/*
 * Describes a GET that asks for JSON from the secure tests address of the current location set. It
 * uses a 180,000 ms timeout and has NeedAcceptLanguage off.
 */
using Sync.BRATAVO;
using TaldaTor.Shared.LocationConfiguration;

namespace WebServiceProxies.FenberaWebSite.Request
{
    public class GetDnaKitsRequest : IRestRequest
    {
        public string Method => "GET";
        public int Timeout => 3 * 60 * 1000;
        public string Accept => "application/json";
        public string ContentType => "application/json";
        public string EndPoint => ((ILocationSet)LocationProvider.Current).RallaNixSecureTestsURL.AbsoluteUri;
        public string RedirectedURL { get; set; }
        public bool NeedAcceptLanguage => false;
    }
}
