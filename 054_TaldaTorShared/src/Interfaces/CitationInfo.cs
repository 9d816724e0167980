using System;

namespace TaldaTor.Shared.Interfaces
{
	/// <summary>
	/// Bit flags that can be combined. None is 0 and each option takes its own bit.
	/// </summary>
	[Flags]
	public enum CitationInfo : int
	{
		None,
		IncludeCitationTextInFootnote = 1 << 0,
		AutoGenerateFootnote = 1 << 1,
		AutoGenerateAbbreviation = 1 << 2,
		IncludeWebLinkInFootnote = 1 << 3,
		/// <summary>
		/// Set on a citation that carries citation text.
		/// </summary>
		HasCitationText = 1 << 4,
		/// <summary>
		/// Set on a citation whose footnote holds HTML beyond its text, which find and replace leaves alone.
		/// </summary>
		FootnoteContainsExtraHTML = 1 << 5,
		/// <summary>
		/// Set on a citation with no footnote text, and on one with no abbreviation text.
		/// </summary>
		NoFootnote = 1 << 6,
		NoAbbreviation = 1 << 7,
		/// <summary>
		/// The sticky notes' names: a citation made with its citation text (HasCitationText) and
		/// with a location (its citation detail).
		/// </summary>
		CitationText = HasCitationText,
		Location = 1 << 8
	}

	/// <summary>
	/// The name find and replace gives the citation flags.
	/// </summary>
	public static class SourceCitationInfo
	{
		public const CitationInfo FootnoteContainsExtraHTML = CitationInfo.FootnoteContainsExtraHTML;
	}
}
