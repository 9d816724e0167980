/*
 * Describes a JSON GET whose address the current location set builds from the kit GUID given to
 * the constructor, with a 180,000 ms timeout.
 */
using Sync.BRATAVO;
using TaldaTor.Shared.LocationConfiguration;

namespace WebServiceProxies.FenberaWebSite.Request
{
    public class GetTreeLinkDetailsRequest : IRestRequest
    {
        private readonly string _dnaKitGuid;

        public GetTreeLinkDetailsRequest(string dnaKitGuid)
        {
            _dnaKitGuid = dnaKitGuid;
        }

        public string Method => "GET";
        public int Timeout => 3 * 60 * 1000;
        public string Accept => "application/json";
        public string ContentType => "application/json";
        /// <summary>
        /// Recomputed on every read, so a location change between reads changes the URL this
        /// request reports.
        /// </summary>
        public string EndPoint => ((ILocationSet)LocationProvider.Current).GetRallaNixSecureTestsTreeLinkDetailsURL(_dnaKitGuid).AbsoluteUri;
        public string RedirectedURL { get; set; }
        public bool NeedAcceptLanguage => false;
    }
}
