using System;

namespace FTM.Connectivity {
	/// <summary>
	/// Handler of the connection manager's state changes.
	/// </summary>
	public delegate void ConnectionStateChangedEventHandler ( object sender, ConnectionStateChangedEventArgs e );

	/// <summary>
	/// Carries the state the connection manager has just moved to.
	/// </summary>
	public class ConnectionStateChangedEventArgs : EventArgs {

		public ConnectionStateChangedEventArgs ( ConnectionState currentState ) {
			CurrentState = currentState;
		}

		public ConnectionState CurrentState { get; private set; }
	}
}
