using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the file settings of the tree file.
    /// </summary>
    public interface IDbSettingsManager : IDbDataManager<IDbSetting>
    {
        /// <summary>
        /// The setting of that name.
        /// </summary>
        IDbSetting Get(string name);
        string ProjectId { get; }
        int HomePerson { get; set; }
    }
}
