/*
 * Supplies a count and items by start index and count; Init is asynchronous and takes a list of
 * ints to exclude.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FTM.UI.TreeSharingModule
{
	public interface IItemsProvider<T> : IDisposable
	{
		int FetchCount();
		IList<T> FetchRange(int startIndex, int count);
		int IndexOf(T item);
		Task Init(IList<int> excludeList);
	}
}
