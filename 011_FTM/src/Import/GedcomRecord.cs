/*
 * Gives GEDCOM records a shared loop that hands each direct child line to the subclass's
 * ProcessLine.
 */
using System;

namespace FTM.Import
{
	/// <summary>
	/// Base class for all GEDCOM records which have child sub-tags.
	/// </summary>
	abstract class GedcomRecord
	{
		internal abstract bool ProcessLine(GedcomLine line, GedcomImportProvider provider);

		internal void ProcessLines(GedcomLine baseLine, GedcomImportProvider provider)
		{
			if (baseLine.Lines != null && baseLine.Lines.Count > 0)
			{
				foreach (GedcomLine line in baseLine.Lines)
				{
					// A false result is logged as an invalid tag unless the tag starts with an
					// underscore, the GEDCOM mark for user-defined tags.
					if (!ProcessLine(line, provider) && !line.Tag.StartsWith("_"))
						provider.LogError(line.LineNum, GedcomErrCode.InvalidTag, line.Tag);
				}
			}
		}
	}
}
