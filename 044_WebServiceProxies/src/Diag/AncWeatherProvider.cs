using FTM.WNotifier;
using Newtonsoft.Json;
using Sync.BRATAVO;
using Sync.BRATAVO.Diag.JSON;
using System;
using System.Net;
using WebServiceProxies.API3.ServiceProvider;
using WebServiceProxies.Constants;
using WebServiceProxies.FTMSMKLogger.Authorization;

namespace WebServiceProxies.Diag
{
	/// <summary>
	/// Asks the status service for the sync weather: its state, the status page address and
	/// whether the local clock is off from the server's.
	/// </summary>
	public class AncWeatherProvider
	{
		private static Lazy<AncWeatherProvider> _instance = new Lazy<AncWeatherProvider>(() => { return new AncWeatherProvider(); });

		public static AncWeatherProvider Instance { get { return _instance.Value; } }

		/// <summary>
		/// The status server, without a trailing slash: the WeatherServiceEndpoint setting (this
		/// machine unless the configuration names another).
		/// </summary>
		public static string ServerEndPoint { get; set; } = Properties.Settings.Default.WeatherServiceEndpoint;

		private AncWeatherProvider()
		{
		}

		/// <summary>
		/// Status, status page address, and whether the local clock is off. Null when the call
		/// fails or the reply cannot be read.
		/// </summary>
		public Tuple<WeatherStatus, string, bool> GetCurrentWeatherStatus(string version, string localization, bool isFromTimer)
		{
			try
			{
				var reply = new WeatherStatusProvider(version, localization, isFromTimer).GetWeatherStatus();
				if (reply == null)
					return null;
				WeatherStatus status;
				if (!Enum.TryParse(reply.Status, true, out status))
					status = WeatherStatus.unknown;
				return new Tuple<WeatherStatus, string, bool>(status, reply.Url, reply.TimeError);
			}
			catch
			{
				return null;
			}
		}

		private class WeatherStatusReply
		{
			[JsonProperty("status")]
			public string Status { get; set; }

			[JsonProperty("url")]
			public string Url { get; set; }

			[JsonProperty("time_error")]
			public bool TimeError { get; set; }
		}

		private class WeatherStatusProvider : RestServiceProvider
		{
			private string _version;
			private string _localization;
			private bool _isFromTimer;

			public WeatherStatusProvider(string version, string localization, bool isFromTimer)
				: base(ApiProviderNames.Weather)
			{
				_version = version;
				_localization = localization;
				_isFromTimer = isFromTimer;
			}

			override protected void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
			{
				JALTALORSyncLogSenderToken token = new JALTALORSyncLogSenderToken();
				restRequest = new SMKWeatherStatusRequest(@"win", _version, _localization, token.UserId, _isFromTimer, ServerEndPoint);
				restData = new BaseRestData();
			}

			override protected void ProcessResponseStreamForRequest(IRestRequest restRequest, IRestData restData, Action<HttpWebResponse, System.IO.Stream> action)
			{
				HttpWebRequest request = base.PrepareRequest(restRequest, null, storeDefaultCertificate);
				ProcessResponseStreamForRequest(request, restRequest, restData, action);
			}

			public WeatherStatusReply GetWeatherStatus()
			{
				RestResponse response = GetResponse();
				if (response?.IsSuccessful != true || string.IsNullOrEmpty(response.Content))
					return null;
				return JsonConvert.DeserializeObject<WeatherStatusReply>(response.Content);
			}
		}
	}
}
