using System.Threading.Tasks;

namespace FTM.Data
{
    using FTM.Data.NextDB.Managers;
    using TaldaTor.Shared.Interfaces;

    /// <summary>
    /// Sorted place lookup together with access to the underlying place manager.
    /// </summary>
    public interface IFtmPlaceManager
    {
        Task<IFtmSortedList<IPlace>> GetSortedByName();
        IDbPlaceManager DbManager { get; }

        /// <summary>
        /// The names of the tree's places, grouped by their full text, in text order.
        /// </summary>
        System.Collections.Generic.IEnumerable<System.Linq.IGrouping<string, TaldaTor.Shared.PlaceName>> GetAllFullPlaceNames();
    }
}
