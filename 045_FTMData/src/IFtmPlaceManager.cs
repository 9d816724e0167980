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
    }
}
