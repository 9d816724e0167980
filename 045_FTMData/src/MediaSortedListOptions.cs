using System;

namespace FTM.Data
{
    /// <summary>
    /// How a media list is taken from the tree: FoldersOnly keeps only the folders.
    /// </summary>
    [Flags]
    public enum MediaSortedListOptions
    {
        None = 0,
        MediaType = 1,
        FoldersOnly = 2
    }
}
