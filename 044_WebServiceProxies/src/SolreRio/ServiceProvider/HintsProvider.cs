/*
 * Synchronous fetch of a hint list: an empty body plus a ListOfHintsRequest built from the given
 * text.
 */
using Sync.BRATAVO;
using System;
using WebServiceProxies.SolreRio.Request;

namespace WebServiceProxies.SolreRio.ServiceProvider
{
	class HintsProvider : BaseServiceProvider
	{
		private readonly string _requestData;

		public HintsProvider(string requestData)
		{
			// Null is rejected at construction, so the endpoint is never built from null.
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
