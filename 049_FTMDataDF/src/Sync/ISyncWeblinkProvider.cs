/*
 * Adds to the base id lookups only the removal of weblink mappings by owner.
 */
namespace FTM.Data.DF.Sync
{
    public interface ISyncWeblinkProvider : ISyncProvider
    {
        void DeleteItemsByOwner(long ownerId);
    }
}
