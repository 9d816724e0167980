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
		Calculated		= 0x100,
		/// <summary>
		/// A date with no modifier. SpaceNone marks the sort value of a missing date (the last
		/// day of SDNDate.MaxYear), which sorts like an exact date.
		/// </summary>
		Exact			= None,
		SpaceNone		= None
	}
}
