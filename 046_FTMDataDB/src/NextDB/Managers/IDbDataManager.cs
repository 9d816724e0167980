using System;
using System.Collections.Generic;

using FTM.Data.DB;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// What every record manager shares: the table it serves and its save events. The sender of
    /// each event is the manager itself.
    /// </summary>
    public interface IDbDataManager
    {
        event EventHandler<DataEventArgs> Saving;
        event EventHandler<DataEventArgs> Saved;
        event EventHandler<DataEventArgs> PostSaved;

        IDbDataObjectMetaData ObjectMetaData { get; }

        int ObjectsCount { get; }

        bool ContainsObject(int id);

        IList<int> GetAllIDs();
    }

    /// <summary>
    /// Reads and writes the records of one table as T.
    /// </summary>
    public interface IDbDataManager<T> : IDbDataManager where T : class, IDbDataObject
    {
        /// <summary>
        /// Null when no record has this id.
        /// </summary>
        T Get(int id);

        IList<T> GetAll();

        IEnumerable<T> EnumerateAllObjects();

        /// <summary>
        /// data holds the row values in column order; slot 0 is the id (0 allocates one).
        /// </summary>
        T InsertObject(object[] data);

        bool SaveObject(T dataObject);

        bool RemoveObject(T dataObject);
    }

    /// <summary>
    /// A record manager seen without its record type: fetches a record of its table by id
    /// (null when no record has this id). Managed wrappers keep one to load their record lazily.
    /// </summary>
    public abstract class DbDataManager
    {
        public abstract IDbDataObject GetDataObject(int id);
    }
}
