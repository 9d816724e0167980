using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.SmartClient.Library.Commands.Async;
using WebServiceProxies.SearchAsyncService.Fenbera;

namespace WebServiceProxies.SearchAsyncService.Commands.Fenbera
{
    /// <summary> Async processing service command. </summary>
    public class GetHintRecordsResponseAsyncCommand : AsyncServiceCommand<IAsyncServiceApi3, string>
    {
        /// <summary>
        /// The list is kept by reference, not copied, so changes the caller makes before the call
        /// runs are seen by the service.
        /// </summary>
        private readonly IList<string> _monikerList; 
        /// <summary> Initializes a new instance of the <see cref="GetHintRecordsResponseAsyncCommand"/> class. </summary>
        /// <param name="service">The async service.</param>
        /// <param name="timeout">The timeout.</param>
        public GetHintRecordsResponseAsyncCommand(IAsyncServiceApi3 service, int timeout, IList<string> monikerList) : base(service, timeout)
        {
            _monikerList = monikerList;
        }
        /// <summary> Processing command service. </summary>
        protected override Task<string> DoCallService(CancellationToken cancellationToken)
        {
            // The service returns null for a null or empty list without sending a request. The
            // base command result then reports that null.
            return Service.GetHintRecordsResponseAsync(_monikerList, cancellationToken);
        }
    }
}
