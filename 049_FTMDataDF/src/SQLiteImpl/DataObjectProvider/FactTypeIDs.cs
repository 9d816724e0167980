/*
 * Fixed fact type numbers; each member carries an explicit value.
 */
namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    public enum FactTypeIDs
    {
        Name = 1,
        AKA = 46,
        Sex = 48,
        AFN = 85
    }
}
