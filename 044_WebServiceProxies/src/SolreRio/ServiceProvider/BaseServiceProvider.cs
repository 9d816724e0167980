/*
 * Synchronous base for SolreRio providers with the same name and security context as the async
 * base.
 */
using WebServiceProxies.API3.ServiceProvider;
using WebServiceProxies.SolreRio.Authorization;
using Sync.BRATAVO;

namespace WebServiceProxies.SolreRio.ServiceProvider
{
	abstract class BaseServiceProvider : RestServiceProvider
	{
		protected BaseServiceProvider() : base("SolreRio")
		{

		}

		protected override void UpdateSecurityCredentials()
		{
			SecurityContext = new SecurityContext();
		}

		/// <summary>
		/// Returns the raw RestResponse for subclasses without their own typed reply.
		/// </summary>
		public RestResponse SendRequest()
		{
			return GetResponse();
		}
	}
}
