using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using WebServiceProxies.FamilySearch.ServiceAsyncProvider;
using Xunit;

namespace FTM.Tests
{
    public class WebProxiesTests
    {
        class HeaderResponse : WebResponse
        {
            readonly WebHeaderCollection _headers = new WebHeaderCollection();
            public HeaderResponse(string processingTime, string millisLeft)
            {
                _headers["X-PROCESSING-TIME"] = processingTime;
                _headers["X-THROTTLE-MILLIS-LEFT"] = millisLeft;
            }
            public override WebHeaderCollection Headers => _headers;
        }

        // FamilySearch pacing: once the credit the server reports falls below 120% of the average
        // processing time, the next call waits for the one-minute window to end.
        [Fact]
        public async Task FamilySearchThrottlingWaitsWhenCreditIsLow()
        {
            var manager = new ThrottlingManager();
            await manager.Delay(CancellationToken.None); // opens the window
            manager.ReadHeaders(new HeaderResponse("1000", "100"));
            using (var cts = new CancellationTokenSource(300))
                await Assert.ThrowsAnyAsync<OperationCanceledException>(() => manager.Delay(cts.Token));
        }

        [Fact]
        public async Task FamilySearchThrottlingGoesOnWhileCreditLasts()
        {
            var manager = new ThrottlingManager();
            await manager.Delay(CancellationToken.None);
            manager.ReadHeaders(new HeaderResponse("1000", "1300"));
            using (var cts = new CancellationTokenSource(5000))
                await manager.Delay(cts.Token);
        }
    }
}
