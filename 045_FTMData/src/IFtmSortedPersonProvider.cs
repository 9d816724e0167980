/*
 * Declares asynchronous sorting of people by a primary and an alternate sort order, with optional
 * per-key direction and a person name format, plus year lists for birth, death and marriage dates.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using FTM.Data.Sort;
using FTM.Shared.SortedList;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
	public interface IFtmSortedPersonProvider
	{
		Task<IFtmPersonSortedList> GetSorted();
		/// <summary>
		/// Without direction flags the two sort keys take whatever direction the implementation
		/// uses.
		/// </summary>
		Task<IFtmPersonSortedList> GetSortedBySortOrder(FtmPersonSortOrder primarySortOrder, FtmPersonSortOrder alternateSortOrder,
			TaldaTor.Shared.PersonFormatInfo formatInfo);
		Task<IFtmPersonSortedList> GetSortedBySortOrder(FtmPersonSortOrder primarySortOrder, bool isPrimaryAscending,
			FtmPersonSortOrder alternateSortOrder, bool isAlternateAscending, TaldaTor.Shared.PersonFormatInfo formatInfo);

		/// <summary>
		/// All three year methods default to ascending order, no AKA entries and a null id filter.
		/// </summary>
		List<int> GetAllSortedBirthDateYears(bool bAscending = true, bool addAka = false, IList<int> idFilter = null);
		List<int> GetAllSortedDeathDateYears(bool bAscending = true, bool addAka = false, IList<int> idFilter = null);
		List<int> GetAllSortedMarriageDateYears(bool bAscending = true, bool addAka = false, IList<int> idFilter = null);

		#region AKA implementation

		/// <summary>
		/// Same sorting, but the returned list type can also mark and update AKA records beside the
		/// people themselves.
		/// </summary>
		Task<IFtmPersonWithAKAEntitiesSortedList> GetSortedWithAKAEntitiesBySortOrder(FtmPersonSortOrder primarySortOrder, FtmPersonSortOrder alternateSortOrder,
															TaldaTor.Shared.PersonFormatInfo formatInfo);

		Task<IFtmPersonWithAKAEntitiesSortedList> GetSortedWithAKAEntitiesBySortOrder(FtmPersonSortOrder primarySortOrder, bool isPrimaryAscending,
			FtmPersonSortOrder alternateSortOrder, bool isAlternateAscending, TaldaTor.Shared.PersonFormatInfo formatInfo);

		#endregion
	}
}
