/*
 * A named tag with a system flag, optional color and table ID, and emphasis.
 */
namespace FTM.Data.DB
{
    public interface IDbTag : IDbDataObject, IDbDataObjectMetaData
    {
        string Name { get; set; }
        bool IsSystem { get; set; }
        int? Color { get; set; }
        bool Emphasize { get; set; }
        int? TableId { get; set; }
    }
}
