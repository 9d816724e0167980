/*
 * Mutable bag of sync state: a running flag, file and tree ids, status and type codes, start, end
 * and last-sync times, locale, error code and message, tree name, rights and hints state.
 */
using System;

namespace FTM.Data.DF.Sync.DataObjects
{
    public class State
    {
        public bool IsSyncing { get; set; }
        public Guid FileId { get; set; }
        public Guid FtmId { get; set; }
        public int SyncStatus { get; set; }
        public DateTime SyncStart { get; set; }
        public DateTime SyncEnd { get; set; }
        public int SyncType { get; set; }
        public int LocaleId { get; set; }
        public DateTime LastSync { get; set; }
        public int ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
        public string TreeName { get; set; }
        public long TreeId { get; set; }
        public DateTime TreeModified { get; set; }
        public int TreeRights { get; set; }
        public int HintsSyncState { get; set; }
    }
}
