/*
 * A fact type definition: display names, abbreviation, class number, tag and a sentence format
 * string.
 */
namespace FTM.Data.DB
{
    public interface IDbFactType : System.IComparable, IDbDataObject, IDbDataObjectMetaData
    {
        string Name { get; set; }
        string ShortName { get; set; }
        string Abbreviation { get; set; }
        int FactClass { get; set; }
        string Tag { get; set; }
        string SentenceFormat { get; set; }
    }
}
