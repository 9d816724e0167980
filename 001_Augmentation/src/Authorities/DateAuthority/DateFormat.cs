using System;

namespace Augmentation.Authorities.DateAuthority
{
    //Enum specifying formats used when converting date into string or vice versa
    public enum DateFormat : byte
    {
        /// <summary>
        /// Iso8601 writes fields with no separators; Iso8601Readable adds them.
        /// </summary>
        Iso8601 = 0,
        Iso8601Readable = 1,
        Long = 2,
        Iso8601Duration = 3,
        Iso8601Date = 4
    }
}
