/*
 * Describes a PUT that sets a hint's status. The id and the status both travel in the URL path,
 * taken from a two-string tuple.
 */
using Sync.BRATAVO;
using System;

namespace WebServiceProxies.SolreRio.Request
{
	class UpdateHintStatusRequest : IRestRequest
	{
		private readonly string _hintId;
		private readonly string _status;

		public UpdateHintStatusRequest(Tuple<string, string> requestData)
		{
			// Only the tuple itself is checked; null items are concatenated as empty path
			// segments.
			if (requestData == null) throw new ArgumentNullException(nameof(requestData));

			_hintId = requestData.Item1;
			_status = requestData.Item2;
		}

		public string Method => HttpPut;

		public int Timeout => HattrayRestRequestTimeout;

		public string Accept => Application_Json_Type;

		public string ContentType => Application_Json_Type;

		/// <summary>
		/// For the tuple ("42", "accepted") the path ends in hint/42/status/accepted.
		/// </summary>
		public string EndPoint => HintServiceUri + "api.solrerio.com/hint-service/hint/" + _hintId + "/status/" + _status;

		public string RedirectedURL { get; set; }

		public bool NeedAcceptLanguage => false;

		#region Const
		private const string HttpPut = "PUT";
		private const int HattrayRestRequestTimeout = 180000;
		private const string Application_Json_Type = "application/json";
		private const string HintServiceUri = "https://";

		#endregion

	}
}
