using System.Collections.Generic;

namespace FTM.Data.DB
{
    /// <summary>
    /// A repository holds master sources; AssociatedMasterSources lists those that name it.
    /// </summary>
    public interface IDbRepository : System.IComparable, IDbDataObject, IDbDataObjectMetaData
    {
        string Name { get; set; }
        string Contact { get; set; }
        string Address { get; set; }
        string Phone { get; set; }
        string Email { get; set; }

        IList<IDbMasterSource> AssociatedMasterSources { get; }
    }
}
