/*
 * Exposes a record's table description and its link descriptors.
 */
namespace FTM.Data.DB
{
    public interface IDbDataObjectMetaData
    {
        DbTable Table { get; }
        DbLink[] Link { get; }
    }
}
