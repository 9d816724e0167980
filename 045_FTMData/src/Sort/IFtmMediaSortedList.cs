/*
 * Updatable sorted media list that also reports whether it holds images.
 */
using System;
using TaldaTor.Shared.Interfaces;

#pragma warning disable

namespace FTM.Data.Sort
{
	public interface IFtmMediaSortedList : IFtmUpdatableSortedList<IMedia>, IDisposable
	{
		bool HasImages { get; }
	}
}
