/*
 * Declares the common contract for record providers: counting, fetching a record by id with an
 * optional column list, creating records with or without initial values, committing, querying by a
 * where clause plus parameters, and opening sorted views. Queries come in two shapes. Some return
 * lists, and others push each match through callbacks. Several take a flag that chooses an
 * operation queue. Most other provider interfaces in this namespace inherit it and add
 * table-specific queries.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FTM.Data.DF.DataObjects;

namespace FTM.Data.DF.DataObjectProvider
{
    public interface IDataObjectProvider
    {
        long GetCount();
        int NumberOfSortedObjects { get; }

        IDataObject GetObject(long id);
        IDataObject GetObject(long id, params string[] columnNames);
        long CreateObject();
        void Commit();
        DateTime LastUpdateDate { get; }
        long MaxID { get; }
        void CreateObjectWithID(long id);
        long CreateObjectWithData(IDictionary<string, object> initialValues);
        IDataObject CreateAndReturnObjectWithData(IDictionary<string, object> initialValues);
        IList<IDataObject> GetObjectsByFilter(string whereClause, params object[] parameters);

        /// <summary>
        /// In the callback form, a Func&lt;long, bool&gt; preview and an Action&lt;IDataObject&gt;
        /// for each object replace the returned list.
        /// </summary>
        void GetObjectsByFilter(bool useMainQueue, Func<long, bool> previewCallback,
                                Action<IDataObject> proccessObjectCallback, string whereClause,
                                params object[] parameters);

        void GetObjectsRange(bool useMainQueue, Func<long, bool> previewCallback, Action<IDataObject> proccessObjectCallback, long startIndex, long count);
        IDataObject GetObjectByFilter(string whereClause, params object[] parameters);

        void GetObjectByFilter(Func<long, bool> previewCallback, Action<IDataObject> proccessObjectCallback,
                               string whereClause, params object[] parameters);

        long GetObjectIDByFilter(string whereClause, params object[] parameters);
        /// <summary>
        /// Because an optional bool comes before the params array, positional arguments fill the
        /// bool first. A caller passing filter parameters must therefore pass useMainOperationQueue
        /// explicitly or name it. The same holds for GetIdOfObjectsByFilter.
        /// </summary>
        void ProcessObjectID(Action<long> action, string whereClause, bool useMainOperationQueue = false, params object[] parameters);

        IList<long> GetIdOfObjectsByFilter(string whereClause, bool useMainOperationQueue = false, params object[] parameters);
        long GetNumberOfObjectsByFilter(string whereClause, params object[] parameters);

        IDataObject GetObjectBeforeChanges(IDataObject originalObj);
        IList<IDataObject> GetObjectsLinkedToMediaFile(long mediaFileID, long objectLinkTableID);
        IList<long> GetObjectsIDLinkedToMediaFile(long mediaFileID, long objectLinkTableID);
        IList<long> GetObjectsIDLinkedToMediaFile(long mediaFileID, long objectLinkTableID, string objectLinkTableName);
        IList<IDataObject> GetObjectsLinkedToTag(long tagID, long objectLinkTableID);
        bool IsIdPresentAmongObjectsLinkedToTag(long tagID, long objectLinkTableID, long objectID);
        DateTime GetMaxDateTime(string columnName);
        DateTime GetLatestChangeDate();
        /// <summary>
        /// The sorted view comes back through a Task and is IDisposable through
        /// ISortedDataProvider.
        /// </summary>
        Task<IUpdatableSortedDataProvider> GetSorted(IEnumerable<SortDescriptor> sortDescriptions);

        IEnumerable<IDataObject> EnumerateAllObjects(bool useLongOperationQueue = false, IList<string> columnsToRead = null);
        void FilterAndProcess(Action<IDataObject> action, string whereClause, params object[] parameters);
        bool ContainsObject(long id);

        bool CreateObjectWithDirectAccessMode { get; set; }

    }
}
