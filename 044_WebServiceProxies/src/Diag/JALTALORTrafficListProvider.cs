/*
 * Exposes a lazily created singleton that fetches traffic status entries through
 * JALTALORTrafficProvider and returns each entry as a JSON string. Any exception during the fetch
 * or the conversion yields null instead of propagating.
 */
using Sync.BRATAVO.Diag;
using Sync.BRATAVO.Diag.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WebServiceProxies.Diag
{
	public class JALTALORTrafficListProvider
	{
		private static Lazy<JALTALORTrafficListProvider> _instance = new Lazy<JALTALORTrafficListProvider>(() => { return new JALTALORTrafficListProvider(); });

		public static JALTALORTrafficListProvider Instance { get { return _instance.Value; } }

		private JALTALORTrafficListProvider()
		{

		}

		public List<string> GetTrafficList(string version, string localization)
		{
			List<string> list = null;
			try
			{
				JALTALORTrafficProvider provider = new JALTALORTrafficProvider(version, localization);
				List<TrafficResponseExtendedObjectsTraffic> listTraffic = provider.GetTrafficStatus();
				// A null list from the provider stays null. Otherwise each entry becomes one JSON
				// string, in the same order.
				list = listTraffic?.Select(x => x.ToJson())?.ToList();
			}
			catch
			{
				list = null;
			}
			return list;
		}
	}
}
