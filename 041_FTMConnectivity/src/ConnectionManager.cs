using System;
using System.Net.NetworkInformation;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace FTM.Connectivity {
	/// <summary>
	/// Follows the machine's network availability and publishes every change on the
	/// "ConnectivityChanged" topic and on ConnectionStateChangedEvent.
	/// </summary>
	public class ConnectionManager : IConnectionManager, IDisposable {

		private ConnectionState _connectionState = ConnectionState.Unchecked;

		public ConnectionManager () {
			NetworkChange.NetworkAvailabilityChanged += OnNetworkAvailabilityChanged;
			_connectionState = NetworkInterface.GetIsNetworkAvailable() ? ConnectionState.Online : ConnectionState.Offline;
		}

		public ConnectionState ConnectionState {
			get { return _connectionState; }
		}

		[EventPublication( "ConnectivityChanged", PublicationScope.Global )]
		public event EventHandler<ConnectionStateChangedEventArgs> ConnectivityChanged;

		public event ConnectionStateChangedEventHandler ConnectionStateChangedEvent;

		private void OnNetworkAvailabilityChanged ( object sender, NetworkAvailabilityEventArgs e ) {
			SetState( e.IsAvailable ? ConnectionState.Online : ConnectionState.Offline );
		}

		/// <summary>
		/// Raises both events only when the state really changes.
		/// </summary>
		public void SetState ( ConnectionState state ) {
			if ( state == _connectionState ) {
				return;
			}
			_connectionState = state;
			var args = new ConnectionStateChangedEventArgs( state );
			ConnectionStateChangedEvent?.Invoke( this, args );
			ConnectivityChanged?.Invoke( this, args );
		}

		public void Dispose () {
			NetworkChange.NetworkAvailabilityChanged -= OnNetworkAvailabilityChanged;
		}
	}
}
