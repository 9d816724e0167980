namespace FTM.Connectivity {
	/// <summary>
	/// Network state as the shell reports it. Connected and Disconnected (and SeppDisconnected) are the
	/// older names of Online and Offline, Active another name of Online, Unknown of Unchecked, NoInternet of Offline and CONNECTED of Online;
	/// callers use all of them.
	/// </summary>
	public enum ConnectionState {
		Unchecked,
		Offline,
		Online,
		Disconnected = Offline,
		SeppDisconnected = Offline,
		Connected = Online,
		Active = Online,
		Unknown = Unchecked,
		NoInternet = Offline,
		CONNECTED = Online
	}
}
