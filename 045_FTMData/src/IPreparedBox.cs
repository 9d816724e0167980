/*
 * Clearing contract shared by prepared-data caches, optionally disposing contents.
 */
namespace FTM.Data
{
	public interface IPreparedBox
	{
		void Clear(bool dispose);
	}
}
