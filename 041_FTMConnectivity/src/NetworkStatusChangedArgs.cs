using TaldaTor.Shared.Translators;

namespace FTM.Connectivity {
	/// <summary>
	/// Signature for network status change notifications, which carry NetworkStatusChangedArgs.
	/// </summary>
	public delegate void NetworkStatusChangedHandler ( object sender, NetworkStatusChangedArgs e );

}
