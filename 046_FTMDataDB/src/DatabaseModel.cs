/*
 * Defines the column kinds and row change states used across the database layer, and one setting
 * name.
 */
using FTM.Data.DF;
using System;

namespace FTM.Data.DB
{
    public enum ColumnType
    {
        Integer,
        String,
        Boolean,
        BlobString,
        DateTime,
        Guid,
        BlobBinary,
        BlobBitmap,
        Int64
    }

    /// <summary>
    /// Values are bit flags, so states combine by bitwise OR; Unmodified is zero, meaning no bit is
    /// set.
    /// </summary>
    [Flags()]
    public enum DataOperation
    {
        Unmodified = 0,
        Modified = 1,
        Added = 2,
        Deleted = 4
    }

    public static class DatabaseSettings
    {
        /// <summary>
        /// Database settings
        /// </summary>
        public const string FilePrivatized = "FilePrivitized";
    }
}
