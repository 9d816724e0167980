/*
 * Synchronous fetch of one hint: an empty body plus a GetHintRequest built from the given text.
 */
using Sync.BRATAVO;
using System;
using WebServiceProxies.SolreRio.Request;

namespace WebServiceProxies.SolreRio.ServiceProvider
{
	class HintProvider : BaseServiceProvider
	{
		private readonly string _requestData;

		public HintProvider(string requestData)
		{
			// Null is rejected at construction, so the endpoint is never built from null.
			if (requestData == null) throw new ArgumentNullException(nameof(requestData));

			_requestData = requestData;
		}

		protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
		{
			restData = new BaseRestData(String.Empty);
			restRequest = new GetHintRequest(_requestData);
		}
	}
}
