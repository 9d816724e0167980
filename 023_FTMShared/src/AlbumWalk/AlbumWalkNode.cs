using FTM.Shared.AlbumWalk.Interfaces;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;

namespace FTM.Shared.AlbumWalk
{
    /// <summary>
    /// None is 0, the default, so a node whose type was never set is neither Album nor Story.
    /// </summary>
    public enum AlbumWalkNodeType
    {
        None,
        Album,
        Story
    }

    /// <summary>
    /// AlbumMediaFiles holds paths and AlbumTapMediaFiles holds media objects. They are separate
    /// lists, and nothing here ties their counts together.
    /// </summary>
    public interface IFTMAwNode
    {
        /// <summary>
        /// The album walk node type
        /// </summary>
        AlbumWalkNodeType Type { get; }
        /// <summary>
        /// The album walk node tap media
        /// </summary>
        IMedia Media { get; }
        /// <summary>
        /// The album walk node tap album
        /// </summary>
        IAWTapAlbum AWAlbum { get; }

        /// <summary>
        /// The FTM media file paths originally referenced by an original AlbumWalk TapFile
        /// </summary>
        IList<string> AlbumMediaFiles { get; }

        /// <summary>
        /// The FTM media files associated with an original AlbumWalk TapFile
        /// </summary>
        IList<IMedia> AlbumTapMediaFiles { get; }
    }
}
