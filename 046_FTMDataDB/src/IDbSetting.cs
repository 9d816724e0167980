/*
 * A named setting whose value is read and written as a string or as an int.
 */
namespace FTM.Data.DB
{
    public interface IDbSetting : System.IComparable, IDbDataObject, IDbDataObjectMetaData
    {
        string Name { get; }

        string Value { get; set; }

        int IntValue { get; set; }
    }
}
