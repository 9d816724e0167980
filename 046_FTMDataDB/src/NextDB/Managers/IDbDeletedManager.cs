using System;
using System.Collections.Generic;

using FTM.Data.DB;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Reads the record of deleted rows that sync and export use.
    /// </summary>
    public interface IDbDeletedManager : IDbDataManager
    {
        ICollection<DataChangeEntry> GetDeletes(DateTime begin, DateTime end);

        ICollection<DataChangeEntry> GetDeletesBetweenSyncVersion(long fromVersion, long toVersion);

        /// <summary>
        /// Deletes recorded from now on carry this date instead of the current time, until
        /// ResetCustomDefaultDateTimeForDeleteDate.
        /// </summary>
        void SetCustomDefaultDateTimeForDeleteDate(DateTime deleteDate);
        void ResetCustomDefaultDateTimeForDeleteDate();
    }
}
