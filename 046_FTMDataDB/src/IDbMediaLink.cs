/*
 * Links a media file by ID to a record, in order.
 */
namespace FTM.Data.DB
{
    public interface IDbMediaLink : System.IComparable, IDbDataObject, IDbDataObjectMetaData, IDbLinkObject
    {
        int MediaFileID { get; set; }
        int FileOrder { get; set; }
    }
}
