namespace FTM.Charting.Shared.Formatters
{
	#region FormattingDelimiters class
	/// <summary>
	/// Defines the fact sentence formatting delimiters, for more information refer to "Project Functional Specification – Pedigree Charting - FTM.2011.V6.doc", Section 4.14.3 Formatter Characters.
	/// Those delimiters are not allowed as symbolic language strings. However, XmlReaderResource can translate them under certain circumstances.
	/// </summary>
	public sealed class FormattingDelimiters
	{
		#region Constructor
		/// <summary>
		/// Creates an instance of formatting delimiters.
		/// </summary>
		public FormattingDelimiters()
		{
		}
		#endregion Constructor

		#region CitationLeftBracketDelimiter Member
		/// <summary>
		/// Citation Left Bracket delimiter.
		/// </summary>
		public const string CitationLeftBracketDelimiter = "<CitLft>";
		#endregion CitationLeftBracketDelimiter Member

		#region CitationRightBracketDelimiter Member
		/// <summary>
		/// Citation Right Bracket delimiter.
		/// </summary>
		public const string CitationRightBracketDelimiter = "</CitRt>";
		#endregion CitationRightBracketDelimiter Member

		#region BoldPersonNameLeftDelimiter Member
		/// <summary>
		/// Bold Person Name Left delimiter.
		/// </summary>
		public const string BoldPersonNameLeftDelimiter = "<BldNmLft>";
		#endregion BoldPersonNameLeftDelimiter Member

		#region BoldPersonNameRightDelimiter Member
		/// <summary>
		/// Bold Person Name Right delimiter.
		/// </summary>
		public const string BoldPersonNameRightDelimiter = "</BldNmRt>";
		#endregion BoldPersonNameRightDelimiter Member

		#region BoldPersonNameLeftSmallCapsDelimiter Member
		/// <summary>
		/// Bold Person Name Left Small Caps delimiter.
		/// </summary>
		public const string BoldPersonNameLeftSmallCapsDelimiter = "<BldNmSmCpsLft>";
		#endregion BoldPersonNameLeftSmallCapsDelimiter Member

		#region BoldPersonNameRightSmallCapsDelimiter Member
		/// <summary>
		/// Bold Person Name Right Small Caps delimiter.
		/// </summary>
		public const string BoldPersonNameRightSmallCapsDelimiter = "</BldNmSmCpsRt>";
		#endregion BoldPersonNameRightSmallCapsDelimiter Member

		#region BoldPersonNameLeftSmallCapsDelimiter2 Member
		/// <summary>
		/// Bold Person Name Left Small Caps delimiter, for parenthesized names in Search Tip List.
		/// </summary>
		public const string BoldPersonNameLeftSmallCapsDelimiter2 = "[BldNmSmCpsLft";
		#endregion BoldPersonNameLeftSmallCapsDelimiter2 Member

		#region BoldPersonNameRightSmallCapsDelimiter2 Member
		/// <summary>
		/// Bold Person Name Right Small Caps delimiter, for parenthesized names in Search Tip List.
		/// </summary>
		public const string BoldPersonNameRightSmallCapsDelimiter2 = "BldNmSmCpsRt]";
		#endregion BoldPersonNameRightSmallCapsDelimiter2 Member

		#region RegularPersonNameLeftDelimiter Member
		/// <summary>
		/// Regular Person Name Left delimiter.
		/// </summary>
		public const string RegularPersonNameLeftDelimiter = "<RgNmLft>";
		#endregion RegularPersonNameLeftDelimiter Member

		#region RegularPersonNameRightDelimiter Member
		/// <summary>
		/// Regular Person Name Right delimiter.
		/// </summary>
		public readonly string RegularPersonNameRightDelimiter = "</RgNmRt>";
		#endregion RegularPersonNameRightDelimiter Member

		#region RegularPersonNameLeftSmallCapsDelimiter Member
		/// <summary>
		/// Regular Person Name Left Small Caps delimiter.
		/// </summary>
		public const string RegularPersonNameLeftSmallCapsDelimiter = "<RgNmSmCpsLft>";
		#endregion RegularPersonNameLeftSmallCapsDelimiter Member

		#region RegularPersonNameRightSmallCapsDelimiter Member
		/// <summary>
		/// Regular Person Name Right Small Caps delimiter.
		/// </summary>
		public const string RegularPersonNameRightSmallCapsDelimiter = "</RgNmSmCpsRt>";
		#endregion RegularPersonNameRightSmallCapsDelimiter Member

		#region RegularPersonNameLeftSmallCapsDelimiter2 Member
		/// <summary>
		/// Regular Person Name Left Small Caps delimiter2, for parenthesized names in Search Tip List.
		/// </summary>
		public const string RegularPersonNameLeftSmallCapsDelimiter2 = "[RgNmSmCpsLft";
		#endregion RegularPersonNameLeftSmallCapsDelimiter2 Member

		#region RegularPersonNameRightSmallCapsDelimiter2 Member
		/// <summary>
		/// Regular Person Name Right Small Caps delimiter2, for parenthesized names in Search Tip List.
		/// </summary>
		public const string RegularPersonNameRightSmallCapsDelimiter2 = "RgNmSmCpsRt]";
		#endregion RegularPersonNameRightSmallCapsDelimiter2 Member

		#region SuperscriptLeftDelimiter Member
		/// <summary>
		/// Superscript Left delimiter.
		/// </summary>
		public const string SuperscriptLeftDelimiter = "<SprScrptLft>";
		#endregion SuperscriptLeftDelimiter Member

		#region SuperscriptRightDelimiter Member
		/// <summary>
		/// Superscript Right delimiter.
		/// </summary>
		public const string SuperscriptRightDelimiter = "</SprScrptRt>";
		#endregion SuperscriptRightDelimiter Member

		#region SuperscriptLeftDelimiter2 Member
		/// <summary>
		/// Superscript Left delimiter2, for parenthesized names in Search Tip List.
		/// </summary>
		public const string SuperscriptLeftDelimiter2 = "[SprScrptLft";
		#endregion SuperscriptLeftDelimiter2 Member

		#region SuperscriptRightDelimiter2 Member
		/// <summary>
		/// Superscript Right delimiter2, for parenthesized names in Search Tip List.
		/// </summary>
		public const string SuperscriptRightDelimiter2 = "SprScrptRt]";
		#endregion SuperscriptRightDelimiter2 Member
	}
	#endregion FormattingDelimiters class
}
