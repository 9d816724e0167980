/*
 * Runs a person search count and returns it as FMPSearchResponse. The query text is sent on a GET
 * with an empty body, and each request carries an extra partnerid header.
 */
using Sync.BRATAVO;
using Sync.BRATAVO.FMP.Model;
using System.Net;
using Newtonsoft.Json;
using WebServiceProxies.SolreRio.Request;

namespace WebServiceProxies.SolreRio.ServiceProvider
{
	class SearchPersonProvider : BaseServiceProvider
	{
		private readonly string _requestData;

		private readonly string _partnerIdHeaderKey = "partnerid";
		private readonly string _partnerIdValue = "<PARTNER_ID>";

		public SearchPersonProvider(string requestData)
		{
			// Unlike the other providers, null is not rejected here.
			_requestData = requestData;
		}

		protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
		{
			restData = new BaseRestData(string.Empty);
			restRequest = new SearchPersonRequest(_requestData);
		}

		protected override void ApplyHeader(HttpWebRequest webRequest)
		{
			// A null web request is skipped without adding the header.
			if (webRequest != null)
			{
				webRequest.Headers.Add(_partnerIdHeaderKey, _partnerIdValue);
			}
		}

		/// <summary>
		/// Hides the base SendRequest: called through a BaseServiceProvider reference it returns
		/// the raw RestResponse instead. A null response gives a null result.
		/// </summary>
		public FMPSearchResponse SendRequest()
		{
			FMPSearchResponse result = null;
			var response = GetResponse();

			if (response != null)
			{
				result = JsonConvert.DeserializeObject<FMPSearchResponse>(response.Content);
			}

			return result;
		}
	}
}
