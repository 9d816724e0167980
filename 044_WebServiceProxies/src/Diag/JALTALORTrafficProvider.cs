/*
 * Fetches traffic status entries from the REST service named "Traffic" by overriding the request
 * hooks of RestServiceProvider. The overrides build a request object from platform, version,
 * localization and the user id of a fresh sender token, and send it with an extra version header.
 * GetTrafficStatus calls the inherited GetResponse and deserializes the body into a list.
 * Platform, version and localization are fixed at construction, and the platform defaults to
 * "win".
 */
using Newtonsoft.Json;
using Sync.BRATAVO;
using Sync.BRATAVO.Diag;
using Sync.BRATAVO.Diag.JSON;
using Sync.BRATAVO.Diag.Model;
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using WebServiceProxies.API3.Authorization;
using WebServiceProxies.API3.ServiceProvider;
using WebServiceProxies.FTMSMKLogger.Authorization;

namespace WebServiceProxies.Diag
{
	public class JALTALORTrafficProvider: RestServiceProvider
	{
		private string _version;
		private string _localization;
		private string _platform = @"win";
		public JALTALORTrafficProvider(string version, string localization, string platform = @"win") 
			: base(@"Traffic")
		{
			_version = version;
			_localization = localization;
			_platform = platform;
		}

		override protected void PrepareRequest(out IRestRequest restRequest, out IRestData restData)
		{
			JALTALORSyncLogSenderToken token = new JALTALORSyncLogSenderToken();
			restRequest = new Sync.BRATAVO.Diag.JSON.SMKTrafficStatusRequest (_platform, _version, _localization, token.UserId);
			restData = new BaseRestData(); 
		}

		override protected void ProcessResponseStreamForRequest(IRestRequest restRequest, IRestData restData, Action<HttpWebResponse, System.IO.Stream> action)
		{
			// Adds an Accept-Version header of 2.0.0 on top of the base preparation, which
			// attaches the default store certificate, then hands the request to the base overload
			// that reads the response stream.
			HttpWebRequest request = base.PrepareRequest(restRequest, null, storeDefaultCertificate);
			request.Headers.Add("Accept-Version", "2.0.0");
			ProcessResponseStreamForRequest(request, restRequest, restData, action);
		}
		public List<TrafficResponseExtendedObjectsTraffic> GetTrafficStatus()
		{
			RestResponse trafficStatus = GetResponse();
			List<TrafficResponseExtendedObjectsTraffic> trafficStatusList = null;
			// Null is returned for a missing or unsuccessful response, an empty body, or a body
			// that fails to deserialize.
			if (trafficStatus?.IsSuccessful == true)
			{
				if (!string.IsNullOrEmpty(trafficStatus?.Content))
				{
					try
					{
						trafficStatusList = JsonConvert.DeserializeObject<TrafficResponseExtendedObjects>(trafficStatus.Content)?.Traffic;
					}
					catch
					{
						trafficStatusList = null;
					}
				}
			}
			return trafficStatusList;
		}
	}
}
