/*
 * Attaches one tag, by ID, to a linked record.
 */
namespace FTM.Data.DB
{
    public interface IDbTagLink : IDbDataObject, IDbDataObjectMetaData, IDbLinkObject
    {
        int TagId { get; set; }
    }
}
