/*
 * Holds the GEDC part of a GEDCOM header: Process checks the tag and hands each sub-line to
 * ProcessLine, which keeps the version text, a parsed Version and the form.
 */
using System;

namespace FTM.Import
{
	class Gedcom : GedcomRecord
	{
		public string version;
		public Version verNum;
		public string form;

		public void Process(GedcomLine line, GedcomImportProvider provider)
		{
			if (line.Tag != "GEDC" && line.Tag != "GEDCOM")
			{
				provider.OnCriticalError();
			}
			ProcessLines(line, provider);
		}

		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			switch (line.Tag)
			{
				case "VERSION":
				case "VERS":
					version = line.Text;
					try
					{
						// "5.5.1" parses to 5.5.1, while "5" throws ArgumentException and falls
						// back to 0.0.
						verNum = Version.Parse(line.Text);
					}
					catch (Exception ex) when (ex is FormatException || ex is ArgumentException || ex is OverflowException)
					{
						verNum = new Version(0, 0);
					}
					break;

				case "FORM":
					form = line.Text;
					break;

				default:
					return false;
			}
			return true;
		}
	}
}
