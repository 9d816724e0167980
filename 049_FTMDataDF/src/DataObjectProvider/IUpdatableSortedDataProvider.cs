/*
 * Sorted filtered view that can refresh itself asynchronously, or refresh one record by id.
 */
using System.Threading.Tasks;

namespace FTM.Data.DF.DataObjectProvider
{
    public interface IUpdatableSortedDataProvider : ISortedFilteredDataProvider
    {
        Task Update();
        void UpdateRecord(long recordID);
    }
}
