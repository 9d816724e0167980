using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FTM.Shared.AlbumWalk.Interfaces
{
	/// <summary>
	/// Per its comments, the indexer is keyed by the tap file path. Clear() releases every
	/// instance, while Clear(path) releases only the one for that path and leaves the others
	/// cached.
	/// </summary>
	public interface IAlbumWalkTapFilePool : IDisposable
	{
		// provides IAlbumWalkTapFile based on IMedia using a file path as primary index
		IAlbumWalkTapFile this[IMedia tapMedia] { get; }

        /// <summary>Creates a temporary IAlbumWalkTapFile without accessing an underlying FTM media container.
        /// Useful when a FTM media is not yet associated with a .tap file or no access to FTM media storage available.</summary>
        IAlbumWalkTapFile CreateTemporary(string tapFilePath, IAWTapAlbum album = null,
                IReadOnlyList<Task<IAlbumWalkTapFile>> albumStoriesLazy = null, int indexInAlbum = 0);

		// provides IMedia for IAlbumWalkTapFile instance
		IMedia GetAssociatedMedia(IAlbumWalkTapFile tapFile);

		// resets pool by releasing all instances - useful in case of tree close
		void Clear();

		// resets pool by releasing single instance associated with file path - useful for image association change
		void Clear(string tapFilePath);

    }
}
