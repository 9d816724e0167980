/*
 * Declares the storage contract under the database: creating, opening, closing and deleting the
 * file, cleaning and indexing it, and reporting read-only or file-backed state. It also covers
 * suspending the connection and resuming it, and flushing in-memory data to the file with a
 * progress callback. A separate contract consolidates media into a directory and lists the moved
 * files. Three enums name link-removal, indexing and load-delay choices.
 */
using System;
using System.Collections.Generic;
using FTM.Data.DF;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.DB
{
    public enum LinkRemove
    {
        None,
        Row,
        Cell
    }

    public enum IndexType
    {
        NoIndex,
        DoIndex
    }

    public enum LoadType
    {
        NoDelay,
        DoDelay
    }

    public interface IFtmFileDatabase
    {
        String FileName { get; }

        bool Create ();

        /// <summary>
        /// Every flag after seedData is optional and defaults to false, so callers may pass only
        /// the first two.
        /// </summary>
        bool Create (bool indexData, bool seedData, bool importing = false, bool useInSingleThread = false,
            bool createInMemoryInTheBegining = false);

        bool Open ();

        bool Open (bool dontCheckExclusiveAccess);

        bool OpenForAnalyze ();

        void Close ();

        void Delete ();

        bool IsFile { get; }

        bool IsOpen { get; }

        void CleanDatabase ();

        void IndexTables ();

        bool IsReadOnly { get; }

        IDbAnalyzer CreateAnalyzer (bool extended);

        Guid GetProjectId ();

        IDatabaseManager IDatabaseManager ();

        String ConnectionString { get; }

        /// <summary>
        /// Pairs with OpenTemporaryClosedConnection, and IsConnectionTemporaryClosed reports which
        /// of the two states holds.
        /// </summary>
        void TemporaryCloseConnection ();
        void OpenTemporaryClosedConnection ();
        bool IsConnectionTemporaryClosed { get; }


        void ForceSaveFromMemory2File (Func<int, bool> progreccCallBack);
        void CopySyncDbTo (string filename);
        void SaveAllChanges ();

    }

    public interface IMediaConsolidator
    {
        void ConsolidateMedia (String fileName);

        List<string> MovedFileNames { get; }

        String MediaDirectory { get; }
    }
}
