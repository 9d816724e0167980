using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the fact types of the tree file.
    /// </summary>
    public interface IDbFactTypeManager : IDbDataManager<IDbFactType>
    {
        IDbFactType CreateFactType();
        event EventHandler<DataEventArgs> FactTypeSaved;
        /// <summary>
        /// The fact types whose info has any flag of info.
        /// </summary>
        IList<IDbFactType> FindAllWithFactTypeInfo(FactTypeInfo info);
    }
}
