/*
 * Sorted list that can be refreshed whole or per record and restricted to a filtered id set.
 */
using System.Threading.Tasks;
using FTM.Shared.SortedList;

namespace FTM.Data.Sort
{
	public interface IFtmUpdatableSortedList<T> : IFtmSortedList<T> where T : class
	{
		Task Update();
		void UpdateRecord(long recordID);
		
		System.Collections.Generic.IList<int> GetFilteredIds();
		/// <summary>
		/// Filter mode defaults to Include.
		/// </summary>
		Task SetFilteredIds(System.Collections.Generic.IList<int> filteredIds,
			FilterMode filterMode = FilterMode.Include);

		FilterMode FilterMode { get; }
	}
}
