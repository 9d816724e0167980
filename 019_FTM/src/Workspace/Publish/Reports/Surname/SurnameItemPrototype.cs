/*
 * Accumulates per-surname statistics for the Surname report. The constructor counts the first
 * person, AppendPerson adds each later one, CreateItem turns the tallies into display strings, and
 * the two Compare methods supply the report's sort orders.
 */
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Reports;
using System;

namespace FTM.Workspace.Publish.Reports.Surname
{
	internal class SurnameItemPrototype
	{
		string _familyName;
		int _count;
		int _numberOfMales;
		int _numberOfFemales;
		int? _earliestYearEncountered;
		int? _mostRecentYearEncountered;

		internal SurnameItemPrototype(IDbPerson person, string familyName)
		{
			_familyName = familyName;
			AppendPerson(person);
		}

		internal void AppendPerson(IDbPerson person)
		{
			// A birth year equal to SDNDate.MaxYear counts as unknown, so the person still adds to
			// the count and sex tallies but never moves the year range.
			int? year = (person?.BirthDateYear == SDNDate.MaxYear) ? null : person?.BirthDateYear;

			_count++;
			if (year != null)
			{
				if (_earliestYearEncountered == null || year < _earliestYearEncountered)
					_earliestYearEncountered = year;
				if (_mostRecentYearEncountered == null || year > _mostRecentYearEncountered)
					_mostRecentYearEncountered = year;
			}

			// Sex "0" adds to the male tally and "1" to the female tally; any other value counts
			// only in _count.
			if (person.Sex == "0")
				_numberOfMales++;
			else if (person.Sex == "1")
				_numberOfFemales++;
		}

		internal protected ReportDataItem CreateItem(int idx, SurnameContext ctx)
		{
			return new SurnameItem(idx, ctx)
			{
				Surname = _familyName,
				Count = _count.ToString(),
				MalesCount = (_numberOfMales > 0) ? _numberOfMales.ToString() : "",
				FemalesCount = (_numberOfFemales > 0) ? _numberOfFemales.ToString() : "",
				Earliest = _earliestYearEncountered?.ToString() ?? "",
				Latest = _mostRecentYearEncountered?.ToString() ?? ""
			};
		}

		internal int CompareByName(SurnameItemPrototype y)
		{
			return string.Compare(_familyName, y._familyName, StringComparison.InvariantCultureIgnoreCase);
		}

		/// <summary>
		/// Larger counts sort first: counts 5 and 3 give -1, so 5 comes before 3, and equal counts
		/// fall back to name order.
		/// </summary>
		internal int CompareByCount(SurnameItemPrototype y)
		{
			if (_count < y._count)
				return 1;
			else if (_count > y._count)
				return -1;
			else
				return CompareByName(y);
		}
	}
}
