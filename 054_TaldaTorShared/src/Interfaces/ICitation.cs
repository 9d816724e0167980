/*
 * A citation keyed by SourceID, holding its master source, its CitationInfo flags and text fields
 * such as citation text, footnote, abbreviation, location and URL.
 */
using TaldaTor.Shared;

namespace TaldaTor.Shared.Interfaces
{
	public interface ICitation
		: IIdentifiable<SourceID>, IMasterSourceContainer, IFactory<IMasterSource, MasterSourceData>,
		IFormattableEx
	{
		SourceID PID { get; set; }
		CitationInfo Info { get; set; }
		IMasterSource Master { get; set; }
		string Location { get; set; }
		string CitationText { get; set; }
		string Footnote { get; set; }
		string Abbreviation { get; set; }
		string Url { get; set; }
	}
}
