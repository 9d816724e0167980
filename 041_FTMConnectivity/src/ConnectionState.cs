namespace FTM.Connectivity {
	/// <summary>
	/// Network state as the shell reports it. Connected and Disconnected are the older names of
	/// Online and Offline; callers use both.
	/// </summary>
	public enum ConnectionState {
		Unchecked,
		Offline,
		Online,
		Disconnected = Offline,
		Connected = Online
	}
}
