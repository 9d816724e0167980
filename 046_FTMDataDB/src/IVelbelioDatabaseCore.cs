/*
 * Declares the minimal database contract: open state, closing, compaction, and access to the file
 * storage and paths.
 */
using System;

namespace FTM.Data.DB
{
    public interface IFtmDatabaseCore
    {
        IFtmFileDatabase Storage { get; }

        bool IsOpen { get; }

        bool CompactAndRepairDatabase();

        void Close();

        String FileName { get; }

        String MediaDirectory { get; }
    }
}
