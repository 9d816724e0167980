using Sync.BRATAVO;
using System;
using WebServiceProxies.SolreRio.Request;

namespace WebServiceProxies.SolreRio.ServiceProvider
{
	class UpdateHintProvider : BaseServiceProvider
	{
		readonly Tuple<string, string> _requestData;

		public UpdateHintProvider(Tuple<string, string> requestData)
		{
			if (requestData == null) throw new ArgumentNullException(nameof(requestData));

			_requestData = requestData;
		}

		/// <summary>
		/// Item1 is the hint id and Item2 the new status. Both go into the URL, so the PUT body
		/// stays empty.
		/// </summary>
		protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
		{
			restData = new BaseRestData(string.Empty);
			restRequest = new UpdateHintStatusRequest(_requestData);
		}
	}
}
