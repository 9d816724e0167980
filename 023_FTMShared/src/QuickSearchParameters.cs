/*
 * Carries the options for a quick search: Soundex matching, which birth and death dates and places
 * to compare, year tolerances that default to 10, a surname prefix that defaults to empty, and a
 * list of ints named Individuals.
 */
using System.Collections.Generic;

namespace FTM.Shared
{
	public class QuickSearchParameters
	{
		public bool UseSoundex { get; set; } = true;
		public bool CompareBirthDates { get; set; } = true;
		/// <summary>
		/// Year delta is used to compare dates given that the date is not a full (dd,mm,yy) date.  
		/// So, given the year is the maximum specific portion of the date.
		/// </summary>
		public uint BirthYearDelta { get; set; } = 10;
		public bool CompareBirthPlaces { get; set; } = true;

		public bool CompareDeathDates { get; set; } = true;
		/// <summary>
		/// Year delta is used to compare dates given that the date is not a full (dd,mm,yy) date.  
		/// So, given the year is the maximum specific portion of the date.
		/// </summary>
		public uint DeathYearDelta { get; set; } = 10;
		public bool CompareDeathPlaces { get; set; } = true;

		public string SurnamePrefix { get; set; } = string.Empty;
		/// <summary>
		/// Starts as an empty list rather than null, so callers can add to it without creating one
		/// first.
		/// </summary>
		public List<int> Individuals { get; set; } = new List<int>();
	}
}
