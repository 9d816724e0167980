/*
 * Pairs a key with a value and orders pairs by key alone. Sorting a collection of them arranges it
 * by key while the values are carried along uncompared, and two equal keys compare as 0 whatever
 * their values.
 */
using System;
namespace Augmentation.Shared.DataStructures
{
	[Serializable]
	public class KeyValueComparable<TKey, TValue> : IComparable<KeyValueComparable<TKey, TValue>>
		where TKey : IComparable<TKey>
	{
		public KeyValueComparable(TKey key, TValue value)
		{
			this.key = key;
			this.value = value;
		}
		private TKey key;
		private TValue value;
		public int CompareTo(KeyValueComparable<TKey, TValue> obj)
		{
			return key.CompareTo(obj.key);
		}
		public override string ToString()
		{
			return string.Format("Key: {0}, Value: {1}", key, value);
		}
		public TKey Key
		{
			get { return key; }
		}
		public TValue Value
		{
			get { return value; }
		}
	}
}
