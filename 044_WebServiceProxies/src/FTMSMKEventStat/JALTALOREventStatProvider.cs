/*
 * Sends a batch of event-statistics records as one JSON request under the "Fenbera" service name.
 * A caller constructs it with build version, locale and platform (default "win"), passes events
 * through SetEvents, then calls SendRequest. SendRequest goes through the base GetResponse. The
 * PrepareRequest override fills a request object with these settings, the token's user id and the
 * events, and uses its JSON as the body. The ProcessResponseStreamForRequest override builds the
 * web request with the token. The response content is deserialized into EventStatDataResponse.
 */
using WebServiceProxies.API3.ServiceProvider;
using System;
using WebServiceProxies.FTMSMKEventStat.Authorization;
using Sync.BRATAVO;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using Sync.BRATAVO.FTMSMKEventStat.Model;
using System.Collections.Generic;
using System.Linq;
using WebServiceProxies.API3;
using Sync.BRATAVO.FTMSMKEventStat.JSON;

namespace WebServiceProxies.FTMSMKEventStat
{
	public class JALTALOREventStatProvider : RestServiceProvider
	{
		string _version;
		string _localization;
		string _platform;
		JaltalorEventStatSenderToken _token;

		bool _isInited = false;

		/// <summary>
		/// Starts empty, so if SetEvents is never called the request carries an empty event list.
		/// </summary>
		IEnumerable<EventStatDataRequestEvents> _events = Enumerable.Empty<EventStatDataRequestEvents>();

		public JALTALOREventStatProvider(string version, string localization, string platform = "win") : base("Fenbera")
		{
			_version = version;
			_platform = platform;
			_localization = localization;
			_token = new JaltalorEventStatSenderToken();
			_isInited = true;
		}

		/// <summary>
		/// The sequence is stored as given and only enumerated in PrepareRequest, so a lazy
		/// sequence is evaluated at send time; null would make ToList throw there.
		/// </summary>
		public void SetEvents(IEnumerable<EventStatDataRequestEvents> events) => _events = events;

		protected override void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
		{
			
			JALTALOREventStatDataRequest request = GetEventStatDataRequest();
			request.Platform = _platform;
			request.Build = _version;
			request.Locale = _localization;
			// Each read goes back to the registry, and an empty string is sent if that fails.
			request.Uid = _token.UserId;
			request.Events = _events.ToList();
			// The same request object serves both as the serialized body and as the IRestRequest
			// describing the call.
			restData = new BaseRestData(JsonConvert.SerializeObject(request));
			restRequest = request;
		}

		public EventStatDataResponse SendRequest()
		{
			if (!_isInited)
			{
				throw new InvalidOperationException("Should call Init before call this method");
			}

			EventStatDataResponse result = null;
			var response = GetResponse();

			// A null response gives a null result rather than an exception.
			if (response != null)
			{
				result = JsonConvert.DeserializeObject<EventStatDataResponse>(response.Content);
			}

			return result;
		}


		protected override void ProcessResponseStreamForRequest(IRestRequest restRequest, IRestData restData, Action<System.Net.HttpWebResponse, System.IO.Stream> action)
		{
			// The web request is built with this provider's token.
			var httpWebRequest = PrepareRequest(restRequest, _token, storeDefaultCertificate, true);

			ProcessResponseStreamForRequest(httpWebRequest, restRequest, restData, action);
		}

		/// <summary>
		/// Virtual so a subclass can supply a derived request type; the fields set in
		/// PrepareRequest are applied to whatever it returns.
		/// </summary>
		protected virtual JALTALOREventStatDataRequest GetEventStatDataRequest() =>new ();
	}
}
