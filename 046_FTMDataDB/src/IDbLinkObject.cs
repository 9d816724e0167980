/*
 * Points a record at another record, by IDs or as an object.
 */
namespace FTM.Data.DB
{
    public interface IDbLinkObject
    {
        int LinkId { get; set; }
        int TableId { get; set; }
        IDbDataObject LinkedDataObject { get; set; }
    }
}
