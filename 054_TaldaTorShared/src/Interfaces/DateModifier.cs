using System;

namespace TaldaTor.Shared.Interfaces
{
	[Flags]
	public enum DateModifier : int
	{
		/// <summary>
		/// About is Before and After together, so testing for Before also matches About.
		/// </summary>
		None			= 0x0000,
		Before			= 0x0001,
		After			= 0x0002,
		About			= Before | After,
		Quarter			= 0x0008,
		YearMissing		= 0x0020,
		MonthMissing	= 0x0040,
		DayMissing		= 0x0080,
		/// <summary>
		/// 0x0004 is unused; DoubleDate sits out of order at 0x0010.
		/// </summary>
		DoubleDate		= 0x0010,
		FenberaDoubleDate = DoubleDate,
		Calculated		= 0x100,
		/// <summary>
		/// A date with no modifier. SpaceNone marks the sort value of a missing date (the last
		/// day of SDNDate.MaxYear), which sorts like an exact date.
		/// </summary>
		Exact			= None,
		SpaceNone		= None,
		/// <summary>
		/// On is the name biography sentences give an exact date. The modifiers after it come
		/// from rounded and estimated dates of other date models; no date read here carries
		/// them, so each has a bit of its own above the ones dates are encoded with.
		/// </summary>
		On				= None,
		AboutAfter		= 0x1000,
		AboutBefore		= 0x2000,
		AboutBetween	= 0x4000,
		RoundedAfter	= 0x8000,
		RoundedBefore	= 0x10000,
		RoundedBetween	= 0x20000,
		RoundedBetweenAfter		= 0x40000,
		RoundedBetweenBefore	= 0x80000,
		RoundedBetweenHalfAfter	= 0x100000,
		RoundedBetweenHalfBefore	= 0x200000,
		RoundedFormerlyBetween	= 0x400000,
		RoundedFormerlyDeduced	= 0x800000,
		RoundedFormerlyCalculated	= 0x1000000,
		/// <summary>
		/// A year whose century was guessed (from one or two typed digits); the date box drops it
		/// once the century is settled. This parser sets it on no date.
		/// </summary>
		Uncertain	= 0x2000000,
		/// <summary>
		/// A date whose year implies a change of calendar (old to new style); a guessed year does not
		/// imply one, so the date box drops it when it settles a century. This parser sets it on no date.
		/// </summary>
		CalendarChangeImplied	= 0x4000000
	}
}
