using TaldaTor.Shared.Interfaces;

namespace FTM.SQLiteCustomFunctions
{
	// The fields of the proxies the formatting functions build from one query row. The citation
	// proxy's master source is templatized and formattable, as the citation formatters look for.
	internal partial class CitationProxy
	{
		private readonly string _footNote;
		private readonly int _includeComment;
		private readonly string _abbreviated;
		private readonly string _comment;
		private readonly string _pageNumber;
		private readonly string _url;
		private readonly MasterSourceProxy _masterSource;

		private partial class MasterSourceProxy : ITemplatized, IFormattableEx
		{
			private readonly long _sourceType;
			private readonly object[] _templateDataDeserilized;
			private readonly string _masterSourceStringRepresantation;
		}
	}

	internal partial class PersonFormattedStringProviderProxy
	{
		private readonly string _generalFormattedString;
	}
}
