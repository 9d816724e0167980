using System.Threading.Tasks;

using TaldaTor.Shared.Interfaces;
using FTM.Data.Sort;

namespace FTM.Data
{
    /// <summary>
    /// Interface for ftm master source managment
    /// </summary>
    public interface IFtmMasterSourceManager
    {
        /// <summary>
        /// Gets sorted alphanumerically by title
        /// </summary>
        /// <returns></returns>
        Task<IFtmMasterSourceSortedList> GetSortedByTitle();
    }
}
