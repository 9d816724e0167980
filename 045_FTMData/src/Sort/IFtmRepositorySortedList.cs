/*
 * Updatable sorted list of repositories, searchable by text from the start, or forward or backward
 * from an index.
 */
using System;
using TaldaTor.Shared.Interfaces;

#pragma warning disable

namespace FTM.Data.Sort
{
	public interface IFtmRepositorySortedList : IFtmUpdatableSortedList<IRepository>, IDisposable
	{
		int FindFirstIndex(string searchedText);
		int FindNextIndex(string searchedText, int index);
		int FindPrevIndex(string searchedText, int index);
	}
}
