/*
 * Reads the subtags of a structured FILE line into read-only values that GedcomObject copies into
 * its media state. The constructor takes the reference from the line text and then runs
 * ProcessLines. ProcessLine always returns true, so unknown subtags are logged as MediaIgnoreTag
 * rather than InvalidTag.
 */
namespace FTM.Import
{
	/// <summary>
	/// GEDCOM 5.6.x and 5.5.x structured file tag.
	/// </summary>
	class GedcomObjectFile : GedcomRecord
	{
		private string _fileReference;
		private GedcomObjectFile() : base() { }

		internal GedcomObjectFile(GedcomLine line, GedcomImportProvider provider)
			: base()
		{
			if (line.Tag != "FILE")
				provider.OnCriticalError();

			// The text is taken as the reference only when the line has no xref; otherwise
			// FileReference stays null.
			if (!line.IsXRef && !(line.HasXRef))
				// No XRef is allowed on FILE tags according to 5.5.x spec.
				// Also, text is not allowed and must appear on the NOTE tag.
				_fileReference = line.Text;

			ProcessLines(line, provider);
		}

		private string _format;
		private string _title;
		private string _date;
		private string _text;
		private string _type;

		public string FileReference { get { return _fileReference; } }
		public string MediaFormat { get { return _format; } }
		public string Title { get { return _title; } }
		public string Date { get { return _date; } }
		public string Text { get { return _text; } }
		public string MediaType { get { return _type; } }

		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			switch (line.Tag)
			{
				case "FORM":
					_format = line.Text;
					// A FORM with exactly one child TYPE also sets the media type; a TYPE sibling
					// sets it too, and whichever comes later wins.
					if (line.NumLines == 1 && line.Lines[0].Tag == "TYPE")
						_type = line.Lines[0].Text;
					break;

				case "TITL":
				case "TITLE":
					_title = line.Text;
					break;

				case "DATE":
				case "_DATE":
					_date = line.Text;
					break;

				case "TEXT":
				case "_TEXT":
					_text = line.Text;
					break;

				case "TYPE":
					_type = line.Text;
					break;

				default:
					provider.LogError(line.LineNum, GedcomErrCode.MediaIgnoreTag, line.Tag);
					break;
			}
			return true;
		}
	}
}
