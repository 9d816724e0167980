namespace FTM.Connectivity.Services {
	public partial class LocatorService {

		/// <summary>
		/// Creates a LocatorService over the given locator web service proxy.
		/// </summary>
		public LocatorService ( WebServiceProxies.LocatorService.ILocatorServiceProxy serviceProxy ) {
			_serviceProxy = serviceProxy;
		}

	}

}
