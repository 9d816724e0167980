/*
 * Describes a POST to the fixed matches endpoint, accepting JSON and declaring a UTF-8 JSON body.
 */
using Sync.BRATAVO;

namespace WebServiceProxies.SolreRio.Request
{
	class MatchPersonRequest : IRestRequest
	{
		private readonly string _requestData;

		public MatchPersonRequest(string requestData)
		{
			_requestData = requestData;
		}

		public string Method => HttpPost;

		public int Timeout => HattrayRestRequestTimeout;

		public string Accept => Application_Json_Type;

		public string ContentType => Application_Json_Type_Extended;

		/// <summary>
		/// The endpoint is fixed; the providers send the match payload as the body, separately from
		/// this object.
		/// </summary>
		public string EndPoint => HintServiceUri + "api.solrerio.com/hint-service/matches";

		public string RedirectedURL { get; set; }

		public bool NeedAcceptLanguage => false;

		#region Const

		private const string HttpPost = "POST";
		private const int HattrayRestRequestTimeout = 180000;
		private const string Application_Json_Type = "application/json";
		/// <summary>
		/// Adds an explicit UTF-8 charset to the Content-Type, unlike the GET requests, which use
		/// the plain JSON type.
		/// </summary>
		private const string Application_Json_Type_Extended = "application/json; charset=utf-8";
		private const string HintServiceUri = "https://";

		#endregion
	}
}
