/*
 * Bit flags, one per citation field, so several fields combine in one value; None is zero.
 */
using System;

namespace TaldaTor.Shared.Interfaces
{
	[Flags]
	public enum CitationMember : int
	{
		None          = 0x0000,
		CitationText  = 0x0002,
		Footnote      = 0x0004,
		Abbreviation  = 0x0008,
		Location      = 0x0010,
		Info          = 0x0020,
		MasterSourceID= 0x0040,
		Url           = 0x0080
	}
}
