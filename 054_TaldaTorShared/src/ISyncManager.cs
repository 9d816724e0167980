namespace TaldaTor.Shared
{
    /// <summary>
    /// A tree file's sync store, handed to the sync service when it opens the sync database; the
    /// service works only with the data layer's own implementation.
    /// </summary>
    public interface ISyncManager
    {
    }
}
