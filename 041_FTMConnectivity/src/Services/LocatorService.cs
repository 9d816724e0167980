/*
 * Asks a remote locator service, through a proxy, for one or more endpoints for a Location, and
 * refreshes an existing endpoint. Each callback method first checks the IConnectionManager from
 * the WorkItem's services, then login for restricted locations. If either check fails, it reports
 * false and null. Service replies are copied into Endpoint objects. The blocking overloads wrap
 * the callback methods and wait on a ManualResetEvent for at most TIMEOUT milliseconds. Dispose
 * releases the proxy.
 */
using System;
using System.Threading;
using FTM.Services;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Translators;
using System.Linq;
using Microsoft.Practices.SmartClient.Library.Commands;
using WebServiceProxies;

namespace FTM.Connectivity.Services {
	public partial class LocatorService : ILocatorService {

		/// <summary>
		/// Milliseconds passed to each proxy call and used as the wait limit in the blocking
		/// overloads. The parameterless constructor sets it from LocatorServiceTimeout.
		/// </summary>
		private int TIMEOUT;

		private WebServiceProxies.LocatorService.ILocatorServiceProxy _serviceProxy = null;
		private IEntityTranslatorService _translator = null;
		private WorkItem _workItem = null;
		/// <summary>
		/// EstablishCredentials calls Enumerable.Contains on this array, so it must be non-null
		/// before any lookup.
		/// </summary>
		private Location[] _restricted = null;

		// Translator
		[ServiceDependency]
		public IEntityTranslatorService Translator {
			get { return _translator; }
			set { _translator = value; }
		}

		// Workspace
		[ServiceDependency]
		public WorkItem WorkItem {
			get { return this._workItem; }
			set { this._workItem = value; }
		}

		/// <summary>
		/// The result reaches the caller only through callback. On the two early failure paths,
		/// callback runs on the caller's thread before this method returns.
		/// </summary>
		public void GetEndpoint ( Location location, byte[] data, Action<bool, Endpoint> callback ) {

			// Check that we're online
			IConnectionManager cm = this.WorkItem.Services.Get<IConnectionManager>();
			// A missing connection manager does not block the call; only one that reports a state
			// other than Online does.
			if ( ( cm != null ) && ( cm.ConnectionState != ConnectionState.Online ) )
			{
				callback.Invoke( false, null );
				return;
			}

			// Check if we have restricted locations
			if ( !this.EstablishCredentials( location ) )
			{
				callback.Invoke( false, null );
				return;
			}

			// Call service
			_serviceProxy.GetEndpoint(
				TIMEOUT, location.ToString(), data, ( success, returnValue ) => {
					Endpoint ep = null;
					// On failure ep stays null, and the service's success flag is passed on
					// unchanged.
					if ( success )
					{
						ep = new Endpoint(
							returnValue.Location,
							returnValue.Method.ToString(),
							returnValue.ContentType,
							returnValue.Data,
							returnValue.Expiration );
					}
					callback( success, ep );
				} );

		}

		/// <summary>
		/// Blocks until the callback fires or TIMEOUT passes. It returns null both on failure and
		/// on timeout, and the caller cannot tell the two apart.
		/// </summary>
		public Endpoint GetEndpoint ( Location location, byte[] data ) {

			ManualResetEvent wait = new ManualResetEvent( false );
			Endpoint e = null;

			this.GetEndpoint( location, data, ( success, returnValue ) => {
				if ( success )
				{
					e = returnValue;
				}
				wait.Set();
			} );

			// The WaitOne result is ignored. After a timeout, the method returns whatever e holds
			// at that moment.
			wait.WaitOne( TIMEOUT, false );

			return e;

		}

		/// <summary>
		/// Same checks as GetEndpoint, but the callback receives an array.
		/// </summary>
		public void GetEndpoints ( Location location, byte[] data, Action<bool, Endpoint[]> callback ) {

			// Check that we're online
			IConnectionManager cm = this.WorkItem.Services.Get<IConnectionManager>();
			if ( ( cm != null ) && ( cm.ConnectionState != ConnectionState.Online ) )
			{
				callback.Invoke( false, null );
				return;
			}

			// Check if we have restricted locations
			if ( !this.EstablishCredentials( location ) )
			{
				callback.Invoke( false, null );
				return;
			}

			// Call service
			_serviceProxy.GetEndpoints(
				TIMEOUT, location.ToString(), data, ( success, returnValue ) => {
					Endpoint[] eps = null;
					if ( success )
					{
						// The result keeps the reply's length and positions, because i advances
						// even for null entries. For example, a reply of [A, null, B] becomes [A',
						// null, B'].
						eps = new Endpoint[returnValue.Length];
						int i = 0;
						foreach ( var ep in returnValue )
						{
							if ( ep != null )
							{
								eps[i] = new Endpoint(
									ep.Location,
									ep.Method.ToString(),
									ep.ContentType,
									ep.Data,
									ep.Expiration );
							}
							i++;
						}
					}
					callback( success, eps );
				} );

		}

		/// <summary>
		/// Before the call, the translator service must turn endpoint into an EndpointType, which
		/// is the mapping EndpointTranslator provides.
		/// </summary>
		public void RefreshEndpoint ( Location location, Endpoint endpoint, Action<bool, Endpoint> callback ) {

			// Check that we're online
			IConnectionManager cm = this.WorkItem.Services.Get<IConnectionManager>();
			if ( ( cm != null ) && ( cm.ConnectionState != ConnectionState.Online ) )
			{
				callback.Invoke( false, null );
				return;
			}

			// Check if we have restricted locations
			if ( !this.EstablishCredentials( location ) )
			{
				callback.Invoke( false, null );
				return;
			}

			// Translate endpoint to Locator2 object
			EndpointType et = (EndpointType)this.Translator.Translate<EndpointType>( endpoint );

			// Call service
			_serviceProxy.RefreshEndpoint(
				TIMEOUT, location.ToString(), et, ( success, returnValue ) => {
					Endpoint ep = null;
					if ( success )
					{
						ep = new Endpoint(
							returnValue.Location,
							returnValue.Method.ToString(),
							returnValue.ContentType,
							returnValue.Data,
							returnValue.Expiration );
					}
					callback( success, ep );
				} );

		}

		/// <summary>
		/// Blocking form of RefreshEndpoint. It returns null on failure or when TIMEOUT passes.
		/// </summary>
		public Endpoint RefreshEndpoint ( Location location, Endpoint endpoint ) {

			ManualResetEvent wait = new ManualResetEvent( false );
			Endpoint e = null;

			this.RefreshEndpoint( location, endpoint, ( success, returnValue ) => {
				if ( success )
				{
					e = returnValue;
				}
				wait.Set();
			} );

			wait.WaitOne( TIMEOUT, false );

			return e;

		}

		/// <summary>
		/// Returns true for any location not in _restricted. For a restricted location, it returns
		/// true when a user is already logged in, and otherwise returns the result of
		/// FTMSecurity.Login(false).
		/// </summary>
		private bool EstablishCredentials ( Location location ) {

			if ( _restricted.Contains( location ) )
			{
				if ( !FTMSecurity.IsLoggedIn )
				{
					if ( !FTMSecurity.Login( false ) )
					{
						return false;
					}
				}
			}
			return true;

		}

		/// <summary>
		/// Dispose the LocatorService
		/// </summary>
		public void Dispose () {
			this.Dispose( true );
			// Stops the finalizer from calling Dispose(false) after an explicit dispose.
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Method that actually disposes the LocatorService
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose ( bool disposing ) {
			// The proxy is disposed only on an explicit Dispose; the finalizer path does not touch
			// it.
			if ( disposing )
			{
				_serviceProxy.Dispose();
			}
		}

		/// <summary>
		/// Finalizes the LocatorService
		/// </summary>
		~LocatorService () {
			this.Dispose( false );
		}

		/// <summary>
		/// Creates new LocatorService
		/// </summary>
		[InjectionConstructor]
		public LocatorService () : this( new WebServiceProxies.LocatorService.LocatorServiceProxy() ) {
			// This runs after the chained constructor, so TIMEOUT is still 0 while that
			// constructor runs.
			TIMEOUT = Properties.Settings.Default.LocatorServiceTimeout;
		}

	}

}
