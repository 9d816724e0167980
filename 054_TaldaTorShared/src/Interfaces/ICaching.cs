/*
 * Flushes cached data per FlushOption and switches caching on or off.
 */
namespace TaldaTor.Shared.Interfaces
{
	public interface ICaching
	{
		void FlushCache( FlushOption option );
		void EnableCache();
		void DisableCache();
	}
}
