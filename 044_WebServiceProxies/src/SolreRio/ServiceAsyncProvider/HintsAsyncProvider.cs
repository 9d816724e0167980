/*
 * Async fetch of a hint list: an empty body plus a ListOfHintsRequest carrying the given text.
 */
using Sync.BRATAVO;
using System;
using WebServiceProxies.SolreRio.Request;

namespace WebServiceProxies.SolreRio.ServiceAsyncProvider
{
	class HintsAsyncProvider : BaseAsyncServiceProvider
	{
		private readonly string _requestData;

		public HintsAsyncProvider(string requestData)
		{
			// Null is rejected at construction, so PrepareRequest never builds a URL from null.
			if (requestData == null) throw new ArgumentNullException(nameof(requestData));

			_requestData = requestData;
		}

		protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
		{
			restData = new BaseRestData(string.Empty);
			restRequest = new ListOfHintsRequest(_requestData);
		}
	}
}
