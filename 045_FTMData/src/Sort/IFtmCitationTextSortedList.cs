/*
 * Sorted list of citation texts with text search from the start, or forward and backward from an
 * index.
 */
using System;

#pragma warning disable

namespace FTM.Data.Sort
{
	public interface IFtmCitationTextSortedList : IFtmSortedList<string>, IDisposable
	{
		int FindFirstIndex(string searchedText);
		int FindNextIndex(string searchedText, int index);
		int FindPrevIndex(string searchedText, int index);
	}
}
