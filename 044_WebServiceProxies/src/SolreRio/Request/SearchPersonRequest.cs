/*
 * Describes a GET to the search category-count endpoint. The constructor's text becomes the query
 * string, so it must already be in name=value form.
 */
using Sync.BRATAVO;

namespace WebServiceProxies.SolreRio.Request
{
	class SearchPersonRequest : IRestRequest
	{
		private readonly string _requestData;

		public SearchPersonRequest(string requestData)
		{
			_requestData = requestData;
		}

		public string Method => HttpGet;

		public int Timeout => HattrayRestRequestTimeout;

		public string Accept => Application_Json_Type;

		public string ContentType => Application_Json_Type_Extended;

		/// <summary>
		/// The text follows the "?" with no escaping. For example "surname=Smith" produces a query
		/// of surname=Smith.
		/// </summary>
		public string EndPoint => FmpHttpSearchUri + "api.solrerio.com/search/category/count?" + _requestData;

		public string RedirectedURL { get; set; }

		public bool NeedAcceptLanguage => false;

	
		#region Const

		private const string HttpGet = "GET";
		private const int HattrayRestRequestTimeout = 180000;
		private const string Application_Json_Type = "application/json";
		/// <summary>
		/// Declares a UTF-8 charset even though the GET sends no body content.
		/// </summary>
		private const string Application_Json_Type_Extended = "application/json; charset=utf-8";
		private const string FmpHttpSearchUri = "https://";

		#endregion
	}
}
