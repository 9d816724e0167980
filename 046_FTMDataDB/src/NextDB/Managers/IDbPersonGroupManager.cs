using System.Collections.Generic;
using FTM.Data.DB;
using FTM.Data.DF.DataObjectProvider;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the colour groups of people (the PersonGroup table and its member tables).
    /// </summary>
    public interface IDbPersonGroupManager : IPersonGroup
    {
        /// <summary>
        /// The number of groups in the tree file.
        /// </summary>
        int ObjectsCount { get; }

        /// <summary>
        /// The group records of the tree file.
        /// </summary>
        IEnumerable<IDbPersonGroup> EnumerateAllObjects();

        /// <summary>
        /// Adds a group record with the given row (as copied from another tree); id 0 in slot 0
        /// takes the next id.
        /// </summary>
        IDbPersonGroup InsertObject(object[] data);
    }
}
