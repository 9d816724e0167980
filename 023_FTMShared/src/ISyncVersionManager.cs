/*
 * Holds a sync version number and an optional custom version that may be null.
 */
using System;

namespace FTM.Shared
{
    public interface ISyncVersionManager
    {
        long Version { get; set; }
        Nullable<long> CustomVersion { get; set; }
    }
}
