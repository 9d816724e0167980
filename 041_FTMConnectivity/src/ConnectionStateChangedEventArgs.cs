using System;

namespace FTM.Connectivity {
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
