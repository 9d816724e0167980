/*
 * Describes a GET for a list of hints, with the constructor's text appended after the plural
 * "hints" path.
 */
using Sync.BRATAVO;

namespace WebServiceProxies.SolreRio.Request
{
	class ListOfHintsRequest : IRestRequest
	{
		private readonly string _requestData;

		public ListOfHintsRequest(string requestData)
		{
			_requestData = requestData;
		}

		public string Method => HttpGet;

		public int Timeout => HattrayRestRequestTimeout;

		public string Accept => Application_Json_Type;

		public string ContentType => Application_Json_Type;

		/// <summary>
		/// Unlike GetHintRequest this ends in "hints/". The text is appended unescaped, so it may
		/// carry extra path or query parts.
		/// </summary>
		public string EndPoint => HintServiceUri + "api.solrerio.com/hint-service/hints/" + _requestData;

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
