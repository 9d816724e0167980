/*
 * Journaling contract that starts and finishes journaling and reads changes for a version, both
 * overall and for persons, as lists of dictionaries. It also applies merge changes, checks table
 * support and records one insert, delete or update with its values.
 */
using System;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    /// <summary>
    /// With default numbering, Insert is 0, Delete 1 and Update 2.
    /// </summary>
    public enum OpearationType
    {
        Insert,
        Delete,
        Update
    };

    public interface ISQLiteJournalProvider
    {
        string[] Versions { get; }

        string SyncId { get; }

        bool IsJournaling { get; }

        bool StartJournaling();

        bool FinishJournaling();

        List<Dictionary<string, object>> ChangesFromVersion(string version);

        List<Dictionary<string, object>> PersonChangesFromVersion(string version);

        void ApplyMergeChanges(IEnumerable<JournalChanges> changes, string version);

        bool IsJournalExist();

        bool IsTableSupported(string tableName);

        void AddOperation(string tableName, OpearationType operationType, long objectId, Guid? objecGuid,
                                IDictionary<string, object> values);
    }
}
