/*
 * A categorized, optionally private text note linked to another record; Attach ties it to a data
 * object.
 */
namespace FTM.Data.DB
{
    public interface IDbNote : System.IComparable, IDbDataObject, IDbDataObjectMetaData, IDbLinkObject
    {
        #region Public Properties
        string Category { get; set; }
        bool Private { get; set; }
        string Text { get; set; }
        #endregion

        void Attach(IDbDataObject dataObject);
    }
}
