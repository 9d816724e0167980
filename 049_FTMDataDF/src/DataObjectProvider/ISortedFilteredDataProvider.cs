/*
 * Adds a filter id list to a sorted view. FilterMode has no setter, so only SetFilteredIds, which
 * defaults to UnfilteredFirst, changes it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FTM.Shared.SortedList;

namespace FTM.Data.DF.DataObjectProvider
{
    public interface ISortedFilteredDataProvider : ISortedDataProvider
    {
        IList<long> FilteredIds { get; set; }
        FilterMode FilterMode { get; }
        Task SetFilteredIds(IList<long> filteredIds, FilterMode filterMode = FilterMode.UnfilteredFirst);
    }
}
