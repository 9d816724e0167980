/*
 * Reads a schema record for individuals or families. For each child line with exactly one LABL or
 * LABEL sub-line, it records the child's tag and label text in GedcomFactTypes.preCustomInd or
 * preCustomMrg, chosen by the scope Process stored in _type.
 */
using FTM.Import;

namespace FTM.Import
{
	internal class FTMSchema:FTM.Import.GedcomRecord
	{
		private FTMSchemaType _type;

		public void Process(GedcomLine line, GedcomImportProvider provider)
		{
			if (line.Tag != "INDI" && line.Tag != "INDIVIDUAL" &&
				 line.Tag != "FAM" && line.Tag != "FAMILY")
			{
				provider.OnCriticalError();
			}
			if (line.Tag == "INDI" || line.Tag == "INDIVIDUAL")
			{
				_type = FTMSchemaType.INDI;
			}
			else
			{
				_type = FTMSchemaType.FAM;
			}
			ProcessLines(line, provider);
		}

		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			if((!string.IsNullOrEmpty(line.Tag)) && line.NumLines == 1){
				if(line.Lines[0].Tag == "LABL" || line.Lines[0].Tag == "LABEL"){
					if(_type == FTMSchemaType.INDI)
						GedcomFactTypes.preCustomInd.Add(line.Tag, line.Lines[0].Text);
					else
						GedcomFactTypes.preCustomMrg.Add(line.Tag, line.Lines[0].Text);
				}
			}
			// Every child line counts as handled, including those without a label.
			return true;
		}
	}
}
