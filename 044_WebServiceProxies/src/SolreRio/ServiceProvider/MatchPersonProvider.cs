/*
 * Synchronous person-match POST: Item1 goes to the request object and Item2 is sent as the JSON
 * body.
 */
using Sync.BRATAVO;
using System;
using WebServiceProxies.SolreRio.Request;

namespace WebServiceProxies.SolreRio.ServiceProvider
{
	class MatchPersonProvider : BaseServiceProvider
	{
		readonly Tuple<string, string> _requestData;

		public MatchPersonProvider(Tuple<string, string> requestData)
		{
			if (requestData == null) throw new ArgumentNullException(nameof(requestData));

			_requestData = requestData;
		}

		protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
		{
			// Installs a fresh SecurityContext before each request is prepared, as the async
			// version does.
			UpdateSecurityCredentials();
			restRequest = new MatchPersonRequest(_requestData.Item1);
			restData = new BaseRestData(_requestData.Item2);
		}
	}
}
