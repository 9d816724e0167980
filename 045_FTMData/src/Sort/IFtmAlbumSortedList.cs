using System;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.Sort
{
	/// <summary>
	/// The tree's albums (media of the album kind), sorted by caption.
	/// </summary>
	public interface IFtmAlbumSortedList : IFtmUpdatableSortedList<IMedia>, IDisposable
	{
	}

	internal class FtmAlbumSortedList : FtmMediaSortedFromList, IFtmAlbumSortedList
	{
		public FtmAlbumSortedList(MediaList albums) : base(albums)
		{
		}
	}
}
