using TaldaTor.Shared.Translators;

namespace FTM.Connectivity {
	/// <summary>
	/// Signature for network status change notifications, which carry NetworkStatusChangedArgs.
	/// </summary>
	public delegate void NetworkStatusChangedHandler ( object sender, NetworkStatusChangedArgs e );

	/// <summary>
	/// Carries a change of the connection state to NetworkStatusChangedHandler listeners.
	/// </summary>
	public class NetworkStatusChangedArgs : System.EventArgs {
		public NetworkStatusChangedArgs ( ConnectionState state ) {
			State = state;
		}

		public ConnectionState State { get; private set; }
	}

}
