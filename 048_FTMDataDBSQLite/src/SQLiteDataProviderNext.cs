/*
 * Adapts an ISQLiteStorageProviderNext to the FTM database interfaces, forwarding transactions,
 * journaling, logging and compaction to that storage and answering a few queries itself. The
 * constructor hands the storage to the base class as an IFtmFileDatabase and, when asked to open,
 * either creates a new file or opens the existing one. Change detection, the death-fact test and
 * place counts are then computed through the base class's members.
 */
using System;
using System.Linq;

using System.IO;

using FTM.Data.DF;
using FTM.Data.DF.Utils;

using FTM.Data.NextDB;
using FTM.Shared.Logging;

namespace FTM.Data.DB.SQLite
{
    public class SQLiteDataProviderNext : FtmNextDatabaseManagerBase, IFtmDatabaseNext, IFtmDatabaseCore, IDbManagersProvider, IFtmDatabase
    {
        ISQLiteStorageProviderNext _storage;

        public SQLiteDataProviderNext(ISQLiteStorageProviderNext storage, bool open)
            :base((IFtmFileDatabase)storage)
        {
            _storage = storage;
            if(open)
            {
                // A missing file is created with indexes and seed data instead of opened;
                // ":memory:" skips the file check and always takes the Open branch.
                if (!FileName.Equals(":memory:") && !File.Exists(FileName))
                {
                     ((IFtmFileDatabase)_storage).Create(true, true, false, false, false);
                }
            else
                {
                    ((IFtmFileDatabase) _storage).Open();
                }
            }
        }

        protected override bool CompactAndRepairDatabase()
        {
        bool result = false;
        // Without an open storage nothing is compacted and false is returned.
        if(_storage != null && ((IFtmFileDatabase)_storage).IsOpen)
            {
                result =  _storage.CompactDatabase();
            }
            return result;
        
        }

        IDQTransaction IFtmDatabaseNext.BeginTransaction()
        {
            return _storage.BeginTransaction();
        }

        void IFtmDatabaseNext.GenerateAllMediaThumbnailsThreaded()
        {
        }

        bool IFtmDatabaseNext.HasChanged(DateTime since)
        {
        // A closed or temporarily closed connection reports no change rather than querying the
        // store.
        if(!((IFtmFileDatabase)_storage).IsOpen || ((IFtmFileDatabase)_storage).IsConnectionTemporaryClosed)
        {
            return false;
        }
        
        // GetLatestChange is compared as UTC, so local times are converted first; Unspecified and
        // Utc values are compared unchanged. Example: a local 10:00 at UTC+2 becomes 08:00 UTC
        // before the comparison.
        if ( since.Kind == DateTimeKind.Local )
        {
           since = since.ToUniversalTime();
        }
        
        DateTime dbLastChangeUtc = ((IFtmDatabaseNext)this).GetLatestChange();
        return since < dbLastChangeUtc;
        }

        IMediaConsolidator IFtmDatabaseNext.CreateMediaConsolidator()
        {
            return new SQLiteConsolidateMedia();
        }

        void IFtmDatabaseNext.StartJournaling()
        {
            _storage.StartJournaling();
        }

        void IFtmDatabaseNext.FinishJournaling()
        {
            _storage.FinishJournaling();
        }

        void IFtmDatabaseNext.StartLogging(ILogStream logStream, string extendedInfo)
        {
            _storage.StartLogging(logStream, extendedInfo);
        }

        void IFtmDatabaseNext.StopLogging(string extendedInfo)
        {
            _storage.StopLogging(extendedInfo);
        }

        /// <summary>
        /// Whether the person owns a cremation, burial or funeral fact, the death-related types the
        /// older SQLiteDataProvider checks (the living-person test asks this).
        /// </summary>
        bool IFtmDatabase.HasDeathRelatedFact(IDbPerson person)
        {
            return ((IFtmDatabase)this).GetFacts((IDbDataObject)person).Any(f => f.FactTypeId == TaldaTor.Shared.Interfaces.FactTypeID.Cremation
                || f.FactTypeId == TaldaTor.Shared.Interfaces.FactTypeID.Burial || f.FactTypeId == TaldaTor.Shared.Interfaces.FactTypeID.Funeral);
        }

        /// <summary>
        /// The number of facts at the place, counted as the older SQLiteDataProvider counts them.
        /// </summary>
        int IFtmDatabase.PlaceReferenceCount(IDbPlace place)
        {
            // Counts rows of the fact table whose PlaceID equals the place's ID, narrowing the
            // count to int.
            return (int)ProviderFor(DbFact.Table).GetNumberOfObjectsByFilter("PlaceID = ?", place.ID);
        }
    }
}
