using System;
using System.Collections.Generic;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    /// <summary>
    /// One change to replay through ISQLiteJournalProvider.ApplyMergeChanges: the table, the kind of
    /// operation, the object's ID or UID and the column values it carries.
    /// </summary>
    public class JournalChanges
    {
        public string TableName { get; set; }
        public OpearationType OpearationType { get; set; }
        public long ObjectId { get; set; }
        public Guid? UID { get; set; }
        public IDictionary<string, object> ValuesData { get; set; }
    }
}
