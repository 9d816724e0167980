using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public abstract class WebLinkManager : Manager2<WebLinkID, IWebLink, WebLinkData>
    {
        public WebLinkManager(MyCache<IWebLink> cache) : base(cache)
        {
        }
    }
}
