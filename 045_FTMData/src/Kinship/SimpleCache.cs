/*
 * Holds at most two entries; Add replaces an existing key's value or removes one entry before
 * adding a third key, and Get returns the default value for a key not found.
 */
using System.Collections.Generic;
using System.Linq;

namespace FTM.Data.Kinship
{
	internal class SimpleCache<T1, T2>
	{
		private readonly Dictionary<T1, T2> _items;
		private const int MaxCount = 2;

		public SimpleCache()
		{
			_items = new Dictionary<T1, T2>(2);
		}

		public void Add(T1 key, T2 value)
		{
			if (_items.ContainsKey(key))
			{
				_items[key] = value;
				return;
			}

			if (_items.Count == 2)
			{
				_items.Remove(_items.Keys.Last());
			}

			_items.Add(key, value);
		}

		public T2 Get(T1 key)
		{
				return (_items.ContainsKey(key)) ? _items[key] : default(T2);
		}

		public void Clear()
		{
			_items.Clear();
		}
	}
}
