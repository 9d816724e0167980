/*
 * Reads the child lines of a FILE tag into read-only values that GedcomObject copies out; the
 * constructor takes the line's text as the file reference when it has no xref, then parses the
 * children.
 */
namespace FTM.Import
{
	/// <summary>
	/// Summary for GedcomObjectFile.
	/// </summary>
	internal class GedcomObjectFile : GedcomRecord
	{
		private string _fileReference;
		private string _format;
		private string _title;
		private string _date;
		private string _text;
		private string _type;

		public string FileReference
		{
			get { return _fileReference; }
		}
		
		public string MediaFormat
		{
			get { return _format; }
		}
		
		public string Title
		{
			get { return _title; }
		}
		
		public string Date
		{
			get { return _date; }
		}
		
		public string Text
		{
			get { return _text; }
		}
		
		public string MediaType
		{
			get { return _type; }
		}
		
		GedcomObjectFile() {}
		
		internal GedcomObjectFile(GedcomLine line, GedcomImportProvider provider)
		{
			if (line.Tag != "FILE")
				provider.CriticalError();
			
			if ((!line.IsXRef)&&(!line.HasXRef))
				_fileReference = line.Text;

			ProcessLines(line, provider);
		}
		
		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			switch (line.Tag)
			{
				case "FORM":
					_format = line.Text;
					// A FORM with exactly one child that is a TYPE also sets the media type.
					if ((line.NumLines == 1)&&(line.lines[0].Tag == "TYPE"))
						_type = line.lines[0].Text;
					break;
				case "TITLE":
				case "TITL":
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
					// Unknown tags are logged here and true is returned, so ProcessLines does not
					// log them again as invalid.
					provider.LogError(line.LineNum, GedcomErrCode.MediaIgnoreTag, line.Tag);
					break;
			}
			return true;
		}
	}
}
