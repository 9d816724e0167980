namespace FTM.Sync.Data
{
    /// <summary>
    /// The records changed both in the local tree and online since the last sync. Its members come
    /// with the sync parts that fill and read it.
    /// </summary>
    public class ConflictCollection
    {
    }
}
