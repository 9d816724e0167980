using System;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

#pragma warning disable

namespace FTM.Data.Sort
{
	public interface IFtmPersonSortedList : IFtmUpdatableSortedList<IPerson>, IDisposable
	{
		/// <summary>
		/// isUseReversName searches the name in its reversed form.
		/// </summary>
		int FindFirstIndexAmongName(string predicateString, bool isUseReversName = false);
		int FindNextIndexAmongName(string predicateString, int index, bool isUseReversName = false);
		int FindPrevIndexAmongName(string predicateString, int index, bool isUseReversName = false);

		/// <summary>
		/// The pattern is a regular expression over the full name, not plain text.
		/// </summary>
		int FindFirstIndexAmongFullNameRegexp(string regexp, bool isUseReversName = false);
		int FindNextIndexAmongFullNameRegexp(string regexp, int index, bool isUseReversName = false);
		int FindPrevIndexAmongFullNameRegexp(string regexp, int index, bool isUseReversName = false);

		/// <summary>
		/// The ids of the listed people whose name contains the text (case ignored), or whose
		/// given and family names contain the two parts (an empty part matches any name).
		/// </summary>
		System.Threading.Tasks.Task<System.Collections.Generic.List<long>> FindAllPersonIdsWhereNamesContains(string namePart);
		System.Threading.Tasks.Task<System.Collections.Generic.List<long>> FindAllPersonIdsWhereNamesContains(string givenPart, string familyPart);
	}

	/// <summary>
	/// Person list that also holds alias rows, so one person can take more than one index.
	/// </summary>
	public interface IFtmPersonWithAKAEntitiesSortedList : IFtmPersonSortedList, IFtmUpdatableSortedList<IPerson>, IDisposable
	{
		bool IsAKARecord(int index);
		void UpdateAKARecord(int akaRecordID);
		/// <summary>
		/// When considerAka is false, alias rows are passed over and only the person's own row
		/// counts.
		/// </summary>
		int GetIndexByPersonId(int objectId, bool considerAka = true);
	}
}
