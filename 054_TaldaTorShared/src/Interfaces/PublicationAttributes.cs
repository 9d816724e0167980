using System;

namespace TaldaTor.Shared.Interfaces
{
    [Flags]
    public enum PublicationAttributes
    {
        /// <summary>
        /// The members are separate bits (0x1 = 1, 0x10 = 16, 0x100 = 256), so they can be
        /// combined. For example, BookItem | ReadOnly is 257.
        /// </summary>
        None = 0,
        BookItem = 0x1,
        Hidden = 0x10,
        ReadOnly = 0x100,
        // Where a saved item comes from, and whether it is kept in the tree file.
        IsPersonalCopy = 0x1000000,
        PreLoaded = 0x10000000,
        // Publications the Publish collection lists leave out (shown with Alt+Ctrl+Shift).
        Private = 0x4,
        Remote = 0x8
    }
}
