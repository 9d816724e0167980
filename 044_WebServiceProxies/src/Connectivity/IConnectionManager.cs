namespace FTM.Connectivity {
	/// <summary>
	/// The shell's view of the network: modules read the current state from it and hear of changes.
	/// </summary>
	public interface IConnectionManager {
		ConnectionState ConnectionState { get; }

		event ConnectionStateChangedEventHandler ConnectionStateChangedEvent;
	}
}
