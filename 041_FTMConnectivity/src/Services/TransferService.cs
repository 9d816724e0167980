/*
 * Asks a transfer web service, through an ITransferServiceProxy, to authorize and then finalize an
 * upload; the default proxy is TransferServiceProxy. Each callback method passes TIMEOUT and
 * dest.ToString() to the proxy and turns the reply into an Endpoint, or an Authorization wrapping
 * one. The blocking overloads wait for the callback for at most TIMEOUT milliseconds. The class
 * differs from TransferAPI3Service in its default proxy and in never setting IsAPI3Content, which
 * therefore stays false.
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
	internal class TransferService : FTM.Services.ITransferService {

		/// <summary>
		/// Only the parameterless constructor sets this from TransferServiceTimeout; the proxy
		/// constructor leaves it at 0.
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
		/// Creates new TransferService
		/// </summary>
		[InjectionConstructor]
		public TransferService () : this( new TransferServiceProxy() ) {
			TIMEOUT = Properties.Settings.Default.TransferServiceTimeout;
		}

		/// <summary>
		/// Takes ownership of proxy, since Dispose(true) disposes it.
		/// </summary>
		public TransferService ( ITransferServiceProxy proxy ) {
			_serviceProxy = proxy;
		}

		/// <summary>
		/// On success, wraps the reply's endpoint and file ID in a BusinessEntities.Authorization;
		/// on failure, passes null with the service's flag.
		/// </summary>
		public void AuthorizeUpload ( Destination dest, long fileSize, Action<bool, FTM.Services.Authorization> callback ) {

			_serviceProxy.AuthorizeUpload(
				TIMEOUT, dest.ToString(), fileSize, ( success, returnValue ) => {
					FTM.Services.Authorization t = null;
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
					}
					callback( success, t );
				} );

		}

		/// <summary>
		/// Blocks until the callback fires or TIMEOUT passes. It returns null both on failure and
		/// on timeout.
		/// </summary>
		public FTM.Services.Authorization AuthorizeUpload ( Destination dest, long fileSize ) {

			System.Threading.ManualResetEvent wait = new System.Threading.ManualResetEvent( false );
			FTM.Services.Authorization a = null;

			this.AuthorizeUpload( dest, fileSize, ( success, returnValue ) =>
				{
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
		/// Finalizes the upload named by fileID and passes back the reply's endpoint, or null on
		/// failure.
		/// </summary>
		public void FinalizeUpload ( string fileID, string mimeType, string filename, Destination dest, Action<bool, Endpoint> callback ) {

			_serviceProxy.FinalizeUpload(
				TIMEOUT, fileID, mimeType, filename, dest.ToString(), ( success, returnValue ) =>
					{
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
		/// Blocking form of FinalizeUpload, built the same way as the blocking AuthorizeUpload.
		/// </summary>
		public Endpoint FinalizeUpload ( string fileID, string mimeType, string filename, Destination dest ) {

			System.Threading.ManualResetEvent wait = new System.Threading.ManualResetEvent( false );
			Endpoint t = null;

			this.FinalizeUpload(
				fileID, mimeType, filename, dest, ( success, returnValue ) =>
					{
						if ( success )
						{
							t = returnValue;
						}
						wait.Set();
					} );
			// The wait is capped by TIMEOUT, and a reply that arrives later does not change the
			// returned value.
			wait.WaitOne( TIMEOUT, false );

			return t;

		}

        /// <summary>
        /// Dispose the TransferService
        /// </summary>
        public void Dispose () {
            this.Dispose( true );
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// Method that actually disposes the TransferService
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
        /// Finalizes the TransferService
        /// </summary>
        ~TransferService () {
            this.Dispose( false );
        }

	}

}
