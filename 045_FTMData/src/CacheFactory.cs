using TaldaTor.Shared;

namespace FTM.Data
{
	/// <summary>
	/// Makes the caches the managers of this part keep their wrapped items in: a dictionary that
	/// holds each item until it is removed or flushed.
	/// </summary>
	internal static class CacheFactory
	{
		public static MyCache<T> CreateDefaultCache<T>()
		{
			return new DictionaryCache<T>();
		}
	}
}
