/*
 * A titled URL linked to a record; Attach ties it to a data object.
 */
namespace FTM.Data.DB
{
    public interface IDbWebLink : System.IComparable, IDbDataObject, IDbDataObjectMetaData, IDbLinkObject
    {
        string Title { get; set; }

        string Url { get; set; }

        void Attach(IDbDataObject dataObject);
    }
}
