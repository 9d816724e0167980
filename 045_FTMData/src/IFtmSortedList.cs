/*
 * Read-only, disposable sorted list of class items, addressed both by position and by object id.
 */
using System;

#pragma warning disable

namespace FTM.Data
{
	public interface IFtmSortedList<T> : IDisposable where T : class
	{
		int GetObjectIdByIndex(int index);
		int IndexOf(int itemId);
		bool Contains(int itemId);
		int Count { get; }
		T this[int index] { get; }
		bool IsDisposed { get; }

		System.Collections.Generic.IList<int> GetOrderedIDs();
	}
}
