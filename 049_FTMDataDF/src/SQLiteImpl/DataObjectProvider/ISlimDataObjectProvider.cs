/*
 * Internal per-table operations: save changed values with or without an explicit id, remove, read
 * one value and describe columns. It also builds data objects from a SQLiteDataReader and adds or
 * drops sort indexes on a given connection.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.DataObjects;
using FTM.Data.DF.Utils;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    internal interface ISlimDataObjectProvider : ISQLDisposable
    {
        void SaveObject(IDictionary<string, object> changedValues);
        void SaveObject(long id, IDictionary<string, object> changedValues);

        void RemoveObject(long objectID);

        object ReadValue(long objectID, string columnName);

        IDictionary<string, object> GetColumnsInfo();

        IDataObject CreateDataObjectFromSQLReader(SQLiteDataReader sqlReader, bool wasPartOfDataOfTheDataObjectRequested);
        IDataObject CreateDataObjectFromSQLReader(SQLiteDataReader sqlReader, List<string> columnsToRead);

        IDatabaseQueue LongOperationQueue { get; }
        IDatabaseQueue MainOperationQueue { get; }

        /// <summary>
        /// Both index methods take a SQLiteConnection, the same type IDatabaseQueue hands to its
        /// actions.
        /// </summary>
        void EnsureExistingIndex(SQLiteConnection conn, IEnumerable<SortDescriptor> sortDescriptions);
        void StopUsingIndex(SQLiteConnection conn, IEnumerable<SortDescriptor> sortDescriptions);

        string TableName { get; }
    }
}
