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
    }
}
