// Stands in for the client of the online locator service (API 3), a web service that can't be had:
// every lookup answers as offline (no endpoint).
using System;
using FTM.Services;

namespace FTM.Connectivity.Services {
	public class LocatorAPI3Service : ILocatorService {

		public void GetEndpoints ( Location location, byte[] data, Action<bool, Endpoint[]> callback ) {
			callback?.Invoke( false, null );
		}

		public void GetEndpoint ( Location location, byte[] data, Action<bool, Endpoint> callback ) {
			callback?.Invoke( false, null );
		}

		public Endpoint GetEndpoint ( Location location, byte[] data ) {
			return null;
		}

		public void RefreshEndpoint ( Location location, Endpoint endpoint, Action<bool, Endpoint> callback ) {
			callback?.Invoke( false, null );
		}

		public Endpoint RefreshEndpoint ( Location location, Endpoint endpoint ) {
			return null;
		}
	}
}
