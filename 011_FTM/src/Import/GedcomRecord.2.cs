/*
 * Base for GEDCOM record parsers: ProcessLines passes each direct child of a line to the
 * subclass's ProcessLine and logs an invalid-tag error for any it rejects, except
 * underscore-prefixed tags; a line without children does nothing.
 */
using System;

namespace FTM.Import
{
#pragma warning disable IDE1006 // Naming Styles
	internal abstract class GedcomRecord
	{
		internal abstract bool ProcessLine(GedcomLine line, GedcomImportProvider provider);
		
		internal void ProcessLines(GedcomLine baseLine, GedcomImportProvider provider)
		{
			if ((baseLine.lines != null)&&(baseLine.lines.Count > 0))
			{
				GedcomLine line;
				
				int numLines = baseLine.lines.Count;
				for (int x = 0; x < numLines; ++x)
				{
					line = baseLine.lines[x];
					if (!ProcessLine(line, provider))
					{
						if (!line.Tag.StartsWith( "_" ))
							provider.LogError(line.LineNum, GedcomErrCode.InvalidTag, line.Tag);
					}
				}
			}
		}
	}
#pragma warning restore IDE1006 // Naming Styles
}
