/*
 * A record is an id plus named fields readable by key or by position, with save, remove, state and
 * change tracking.
 */
namespace FTM.Data.DF.DataObjects
{
    public enum DataObjectState
    {
        Ready,
        Deleted,
        Fault
    }

    public interface IDataObject : IOriginator<object>
    {
        long ID { get; }

        int KeysCount { get; }

        string KeyForIndex(int idx);

        /// <summary>
        /// IndexerName makes other .NET languages see this indexer as Fields instead of Item.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("Fields")]
        object this[string key] { get; set; }

        bool HasChanges { get; }

        void Save();

        void Remove();

        DataObjectState State { get; }

        bool IsTrackUnsavedChangesEnable { get; set; }
    }
}
