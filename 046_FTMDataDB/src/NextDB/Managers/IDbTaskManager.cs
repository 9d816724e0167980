using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the research tasks of the tree file.
    /// </summary>
    public interface IDbTaskManager : IDbDataManager<IDbTask>
    {
        IDbTask CreateTask();
        IList<IDbTask> GetTasks(IDbDataObject dataObject);
        IList<IDbTask> GetUnlinkedTasks();
    }
}
