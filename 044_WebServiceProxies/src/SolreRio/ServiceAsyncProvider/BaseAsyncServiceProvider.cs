/*
 * Async base for SolreRio providers. It registers under the "SolreRio" name and passes the base
 * class one static semaphore that all subclasses share. It installs a new SecurityContext when
 * credentials are updated.
 */
using Sync.BRATAVO;
using System;
using System.Threading;
using System.Threading.Tasks;
using WebServiceProxies.API3.AsyncServiceProvider;
using WebServiceProxies.SolreRio.Authorization;

namespace WebServiceProxies.SolreRio.ServiceAsyncProvider
{
	internal abstract class BaseAsyncServiceProvider : RestAsyncServiceProvider
	{
		/// <summary>
		/// Created with an initial count of 10. Because it is static, the count is shared by every
		/// subclass instance rather than per provider.
		/// </summary>
		static readonly SemaphoreSlim SolreRioParallelSemaphoreSlim = new SemaphoreSlim(10);
		protected BaseAsyncServiceProvider() : base("SolreRio")
		{

		}

		protected override SemaphoreSlim ParallelSemaphoreSlim => SolreRioParallelSemaphoreSlim;

		/// <summary>
		/// Thin public entry point onto the base GetResponseAsync, passing the cancellation token
		/// through.
		/// </summary>
		public async Task<RestResponse> SendRequestAsync(CancellationToken cancellationToken)
		{
			return await GetResponseAsync(cancellationToken);
		}

		protected override void UpdateSecurityCredentials()
		{
			SecurityContext = new SecurityContext();
		}
	}
}
