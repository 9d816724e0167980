using System.Threading.Tasks;

using TaldaTor.Shared.Interfaces;
using FTM.Data.Sort;

namespace FTM.Data
{
    /// <summary>
    /// Interface of repository manager
    /// </summary>
    public interface IFtmRepositoryManager
    {
        /// <summary>
        /// Gets sorted alphanumerically by name
        /// </summary>
        /// <returns></returns>
        Task<IFtmRepositorySortedList> GetSortedByName();
    }
}
