using System.Collections.Generic;

using TaldaTor.Shared.Interfaces;
using FTM.Data.Sort;

namespace FTM.Data
{
    #region IFilter

    /// <summary>
    /// Internal contract for filters that return their whole filtered set.
    /// </summary>
    internal interface IFilter<T>
    {
        /// <summary>
        /// Gets all Data Objects.
        /// </summary>
        /// <returns></returns>
        IList<T> GetAll();
    }
    #endregion
}
