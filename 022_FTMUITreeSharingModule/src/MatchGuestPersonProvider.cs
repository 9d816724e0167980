/*
 * Supplies a virtualized person list for the matching dialog. Init builds or refreshes a sorted
 * person list from the person manager and filters it to the living adult IDs, minus any exclusion
 * list. FetchCount and FetchRange then read rows by index, and the IndexOf and Find methods look
 * up positions in the same list. Reads return rows only after Init has run, and Dispose releases
 * the sorted list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Practices.CompositeUI;
using FTM.Data;
using TaldaTor.Shared;
using FTM.Data.NextDB.Managers;
using FTM.Data.Sort;
using FTM.Shared;
using FTM.Shared.ViewModels;
using FTM.UI.Common;
using TaldaTor.Shared.Interfaces;
using Settings = FTM.Shared.Settings;

namespace FTM.UI.TreeSharingModule
{
	internal class MatchGuestPersonProvider : IItemsProvider<MatchPersonViewModel>, IDisposable
	{
		private IFtmPersonSortedList? _sortedPersonList;
		private readonly HashSet<long> _livingAdultPersonsHash;
		private IList<(string, bool)>? _currentSortingParams;

		/// <summary>
		/// Null unless the data service is a DataManager whose People is an FtmPersonManager; in
		/// that case Init returns at once and every read yields an empty result.
		/// </summary>
		private FtmPersonManager? PersonManager { get; }

		public string? SearchQuery { get; set; }

		public IList<(string, bool)>? SortingParams { get; set; }

		public MatchGuestPersonProvider(IDataService dataService, IEnumerable<long>? livingAdultPersons)
		{
			PersonManager = dataService is DataManager dataManager ? dataManager.People as FtmPersonManager : default;
			_livingAdultPersonsHash = livingAdultPersons?.ToHashSet() ?? new HashSet<long>();
		}

		public async Task Init(IList<int>? excludeList = null)
		{
			if (PersonManager is null)
				return;

			// The existing list is refreshed in place only when the requested sort equals the one
			// it was built with and it is not disposed; otherwise it is disposed and rebuilt.
			if (ArePropertiesEqual(SortingParams, _currentSortingParams) &&
			    _sortedPersonList?.IsDisposed == false)
			{
				await _sortedPersonList.Update();
			}
			else
			{
				_sortedPersonList?.Dispose();
				var sortOptions = GetSortOptions(SortingParams);

				_sortedPersonList = Settings.Default.NameOptionsUseAKAAdditionalEntry ? 
					await PersonManager.GetSortedWithAKAEntitiesBySortOrder(sortOptions[0].Item1, sortOptions[0].Item2, sortOptions[1].Item1, sortOptions[1].Item2, PersonFormatInfo.Default) : 
					await PersonManager.GetSortedBySortOrder(sortOptions[0].Item1, sortOptions[0].Item2, sortOptions[1].Item1, sortOptions[1].Item2, PersonFormatInfo.Default);
				// A copy, so the next comparison is against the order this list was actually built
				// with.
				_currentSortingParams = SortingParams?.ToList();
			}

			// Both branches use Include: the living adult IDs, less any excluded ones. A null or
			// empty exclusion list shows every living adult ID.
			if (excludeList?.Any() ?? false)
			{
				await _sortedPersonList.SetFilteredIds(
					_livingAdultPersonsHash.Select(a => (int)a).Except(excludeList).ToArray(),
					FTM.Shared.SortedList.FilterMode.Include);
			}
			else
			{
				await _sortedPersonList.SetFilteredIds(
					_livingAdultPersonsHash.Select(a => (int)a).ToArray(),
					FTM.Shared.SortedList.FilterMode.Include);
			}
		}

		/// <summary>
		/// Compares position by position, so order matters: [("Name",true),("Birth",false)] and
		/// [("Birth",false),("Name",true)] are unequal. Lists of different lengths, or only one
		/// null, return false.
		/// </summary>
		internal static bool ArePropertiesEqual(IList<(string, bool)>? sorting1, IList<(string, bool)>? sorting2)
		{
			if (sorting1?.Count != sorting2?.Count)
				return false;

			return !sorting1.Where((sortItem, i) =>
				sortItem.Item1 != sorting2![i].Item1 ||
				sortItem.Item2 != sorting2[i].Item2).Any();
		}

		/// <summary>
		/// Unrecognized names are skipped, but Init reads entries 0 and 1, so two recognized names
		/// are needed. Name sorts by given name when the AKA, title or married-name options are on,
		/// and by the name formatter otherwise.
		/// </summary>
		private (FtmPersonSortOrder, bool)[] GetSortOptions(IEnumerable<(string, bool)> sortParams)
		{
			var nameSortOrder = Settings.Default.NameOptionsUseAKA
			                    || Settings.Default.NameOptionsUseTitle
			                    || Settings.Default.NameOptionsUseMarriedName
				? FtmPersonSortOrder.GivenName : FtmPersonSortOrder.PersonNameFormatterFunction;

			var res = new List<(FtmPersonSortOrder, bool)>();
			
			foreach (var (propName, desc) in sortParams)
			{
				if ("Birth".Equals(propName))
				{
					res.Add((FtmPersonSortOrder.BirthDate, desc));
				}
				else if ("Name".Equals(propName))
				{
					res.Add((nameSortOrder, desc));
				}
			}

			return res.ToArray();
		}
		public int FetchCount()
		{
			return _sortedPersonList?.Count ?? 0;
		}

		/// <summary>
		/// Stops at the list end and skips null entries, so fewer than count items may come back.
		/// Example: with Count 100, startIndex 95 and count 10, at most 5 items return. Rows
		/// flagged as AKA records are reloaded with AKA formatting.
		/// </summary>
		public IList<MatchPersonViewModel> FetchRange(int startIndex, int count)
		{
			var items = new List<MatchPersonViewModel>();

			if (_sortedPersonList is null)
				return items;

			for (var i = 0; i < count; i++)
			{
				var index = startIndex + i;

				if (index >= FetchCount())
					break;

				var person = _sortedPersonList[index];

				if (person is null)
					continue;

				if (_sortedPersonList is IFtmPersonWithAKAEntitiesSortedList list && list.IsAKARecord(index))
				{
					person = PersonManager?.GetPersonWithAKAFormat((int)person.ID);
				}

				var personViewModel = new MatchPersonViewModel(person!);
				items.Add(personViewModel);
			}

			return items;
		}
		/// <summary>
		/// Like the lookups below, returns -1 (or an empty list) when the sorted list is null or
		/// disposed.
		/// </summary>
		public int IndexOf(MatchPersonViewModel? item)
		{
			if (item is null
			    || _sortedPersonList?.IsDisposed is null or true)
			{
				return -1;
			}

			return _sortedPersonList.IndexOf((int)item.Person.ID);
		}

		public int IndexOf(long personId)
		{
			if (_sortedPersonList?.IsDisposed is null or true)
			{
				return -1;
			}

			return _sortedPersonList.IndexOf((int)personId);
		}

		public int FindFirst(string name)
		{
			if (string.IsNullOrWhiteSpace(name) || _sortedPersonList?.IsDisposed is null or true)
			{
				return -1;
			}

			return _sortedPersonList?.FindFirstIndexAmongName(name, false) ?? -1;
		}

		public int FindNext(string name, int index)
		{
			if (_sortedPersonList?.IsDisposed is null or true)
			{
				return -1;
			}

			return _sortedPersonList?.FindNextIndexAmongName(name, index, false) ?? -1;
		}

		public int FindPrev(string name, int index)
		{
			if (_sortedPersonList?.IsDisposed is null or true)
			{
				return -1;
			}

			return _sortedPersonList?.FindPrevIndexAmongName(name, index, false) ?? -1;
		}

		public Task<List<long>> FindAllNamesContains(string namePart)
		{
			if (_sortedPersonList?.IsDisposed is null or true)
			{
				return Task.FromResult(new List<long>());
			}

			return _sortedPersonList?.FindAllPersonIdsWhereNamesContains(namePart) ?? Task.FromResult(new List<long>());
		}

		public Task<List<long>> FindAllNamesContains(string guestGiven, string guestFamily)
		{
			if (_sortedPersonList?.IsDisposed is null or true)
			{
				return Task.FromResult(new List<long>());
			}

			return _sortedPersonList?.FindAllPersonIdsWhereNamesContains(guestGiven, guestFamily) ?? Task.FromResult(new List<long>());
		}

		public void Dispose()
		{
			_sortedPersonList?.Dispose();
			// Nulling the list makes later reads behave as they did before Init.
			_sortedPersonList = null;
		}
	}
}
