/*
 * Throttling contract combining an awaitable, cancellable Delay, header reading from a
 * WebResponse, and a block set for a number of milliseconds, with IsBlocked as a read-only flag.
 */
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace WebServiceProxies.FamilySearch.ServiceAsyncProvider
{
    public interface IThrottlingManager
    {
        Task Delay(CancellationToken cancellationToken);
        void ReadHeaders(WebResponse response);
        void BlockedOn(int milliseconds);
        bool IsBlocked { get; }
    }
}
