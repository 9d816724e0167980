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
        ReadOnly = 0x100
    }
}
