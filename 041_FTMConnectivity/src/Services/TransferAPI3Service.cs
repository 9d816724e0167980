/*
 * Asks a transfer web service, through an ITransferServiceProxy, to authorize and then finalize an
 * upload; the default proxy is TransferAPI3ServiceProxy. Each callback method passes TIMEOUT and
 * dest.ToString() to the proxy and copies the reply into Endpoint or Authorization objects. An
 * authorization is marked as API3 content when the reply is an AuthorizationAPI3Type. The blocking
 * overloads wrap the callback methods and wait at most TIMEOUT milliseconds. No connection or
 * login check runs before a call.
 */
using TaldaTor.Shared.Translators;
using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;
using WebServiceProxies;
using WebServiceProxies.TransferService;
using Microsoft.Practices.SmartClient.Library.Commands;
using FTM.Services;

namespace FTM.Connectivity.Services {
	public class TransferAPI3Service : FTM.Services.ITransferService {

		/// <summary>
		/// Only the parameterless constructor sets this; the proxy constructor leaves it at 0.
		/// </summary>
		private int TIMEOUT;

		private ITransferServiceProxy _serviceProxy = null;
		private IEntityTranslatorService _translator = null;

		// Translator
		[ServiceDependency]
		public IEntityTranslatorService Translator {
			get { return _translator; }
			set { _translator = value; }
		}

		/// <summary>
		/// Creates new TransferAPI3Service
		/// </summary>
		[InjectionConstructor]
		public TransferAPI3Service () : this( new TransferAPI3ServiceProxy() ) {
			TIMEOUT = Properties.Settings.Default.TransferServiceTimeout;
		}

		/// <summary>
		/// Takes ownership of proxy, since Dispose(true) disposes it.
		/// </summary>
		public TransferAPI3Service ( ITransferServiceProxy proxy ) {
			_serviceProxy = proxy;
		}

		public void AuthorizeUpload ( Destination dest, long fileSize, Action<bool, FTM.Services.Authorization> callback ) {

			_serviceProxy.AuthorizeUpload(
				TIMEOUT, dest.ToString(), fileSize, ( success, returnValue ) => {
					// Declared as the concrete type so that IsAPI3Content can be set; on failure
					// it stays null.
					BusinessEntities.Authorization t = null;
					if ( success )
					{
						Endpoint e = new Endpoint(
							returnValue.Endpoint.Location,
							returnValue.Endpoint.Method.ToString(),
							returnValue.Endpoint.ContentType,
							returnValue.Endpoint.Data,
							returnValue.Endpoint.Expiration );
						t = new BusinessEntities.Authorization(
							e,
							returnValue.FileID );
                        // Reading returnValue.Endpoint above already requires returnValue to be
                        // non-null. The type test separates API3 replies from other authorization
                        // replies.
                        t.IsAPI3Content = returnValue != null && returnValue is WebServiceProxies.TransferService.Types.AuthorizationAPI3Type;
					}
					callback( success, t );
				} );

		}

		/// <summary>
		/// Blocks until the callback fires or TIMEOUT passes. It returns null on failure or
		/// timeout.
		/// </summary>
		public FTM.Services.Authorization AuthorizeUpload ( Destination dest, long fileSize ) {

			System.Threading.ManualResetEvent wait = new System.Threading.ManualResetEvent( false );
			FTM.Services.Authorization a = null;

			this.AuthorizeUpload( dest, fileSize, ( success, returnValue ) => {
				if ( success )
				{
					a = returnValue;
				}
				wait.Set();
			} );

			// The WaitOne result is ignored, so a timeout returns whatever a holds at that moment.
			wait.WaitOne( TIMEOUT, false );

			return a;

		}

		/// <summary>
		/// Sends the file ID from AuthorizeUpload, together with the MIME type, file name and
		/// destination. It passes back the endpoint from the reply, or null on failure.
		/// </summary>
		public void FinalizeUpload ( string fileID, string mimeType, string filename, Destination dest, Action<bool, Endpoint> callback ) {

			_serviceProxy.FinalizeUpload(
				TIMEOUT, fileID, mimeType, filename, dest.ToString(), ( success, returnValue ) => {
					Endpoint e = null;
					if ( success )
					{
						e = new Endpoint(
							returnValue.Location,
							returnValue.Method.ToString(),
							returnValue.ContentType,
							returnValue.Data,
							returnValue.Expiration );
					}
					callback( success, e );
				} );

		}

		/// <summary>
		/// Blocking form of FinalizeUpload. It returns null on failure or when TIMEOUT passes.
		/// </summary>
		public Endpoint FinalizeUpload ( string fileID, string mimeType, string filename, Destination dest ) {

			System.Threading.ManualResetEvent wait = new System.Threading.ManualResetEvent( false );
			Endpoint t = null;

			this.FinalizeUpload( fileID, mimeType, filename, dest, ( success, returnValue ) => {
				if ( success )
				{
					t = returnValue;
				}
				wait.Set();
			} );

			// As in AuthorizeUpload, the WaitOne result is not checked.
			wait.WaitOne( TIMEOUT, false );

			return t;

		}

        /// <summary>
        /// Dispose the TransferAPI3Service
        /// </summary>
        public void Dispose () {
            this.Dispose( true );
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// Method that actually disposes the TransferAPI3Service
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose ( bool disposing ) {
            // The proxy is released only on an explicit Dispose, not from the finalizer.
            if ( disposing )
            {
                _serviceProxy.Dispose();
            }
        }

        /// <summary>
        /// Finalizes the TransferAPI3Service
        /// </summary>
        ~TransferAPI3Service () {
            // Runs only when Dispose was never called, because Dispose suppresses finalization.
            this.Dispose( false );
        }

    }

}
