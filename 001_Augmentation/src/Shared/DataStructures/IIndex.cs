/*
 * A disposable keyed index contract: lookup by key or by ref key, and enumeration of all entries
 * or through an overload taking a wildcard string.
 */
using System;
using System.Collections.Generic;

namespace Augmentation.Shared.DataStructures
{
    //Interface to any index object
	public interface IIndex<TKey, TValue> : IDisposable
    {
		bool TryGetValue(TKey key, out TValue value);
		bool TryGetValue(ref TKey key, out TValue value);
		IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator();
		IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator(string wildcard);

    }
}
