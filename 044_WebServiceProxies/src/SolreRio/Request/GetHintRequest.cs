/*
 * Describes a GET for a single hint. The constructor's text is appended as the last path segment
 * of the hint endpoint. JSON is sent and accepted with no Accept-Language header.
 */
using Sync.BRATAVO;

namespace WebServiceProxies.SolreRio.Request
{
	class GetHintRequest : IRestRequest
	{
		private readonly string _requestData;

		public GetHintRequest(string requestData)
		{
			_requestData = requestData;
		}

		public string Method => HttpGet;

		public int Timeout => HattrayRestRequestTimeout;

		public string Accept => Application_Json_Type;

		public string ContentType => Application_Json_Type;

		/// <summary>
		/// The text is concatenated unescaped, so any characters it holds end up in the path as
		/// they stand.
		/// </summary>
		public string EndPoint => HintServiceUri + "api.solrerio.com/hint-service/hint/" + _requestData;

		public string RedirectedURL { get; set; }

		public bool NeedAcceptLanguage => false;

		#region Const
		private const string HttpGet = "GET";
		/// <summary>
		/// Every SolreRio request class shown uses this same timeout value.
		/// </summary>
		private const int HattrayRestRequestTimeout = 180000;
		private const string Application_Json_Type = "application/json";
		private const string HintServiceUri = "https://";

		#endregion
	}
}
