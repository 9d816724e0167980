/*
 * Reads custom fact type definitions from PAF 3 and PAF 5 GEDCOM files, each reader filling the
 * ImportFactType it is given from the definition's sub-lines. The two readers differ only in which
 * extra tags they accept and ignore. GedcomFactType simply pairs a default fact type with a GEDCOM
 * tag.
 */
using TaldaTor.Shared.Interfaces;

namespace FTM.Import
{
	internal class GedcomFactType_Paf3 : GedcomRecord
	{
		public ImportFactType factType;

		public GedcomFactType_Paf3(ImportFactType factType, GedcomLine lines, GedcomImportProvider provider)
		{
			this.factType = factType;

			ProcessLines(lines, provider);
		}

		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			switch (line.Tag)
			{
				case "TYPE":
					if (line.Text == "I")
					{
						factType.IsForInd = true;
					}
					if (line.Text == "M")
					{
						factType.IsForMrg = true;
					}
					break;

				// An ABBR nested under TITL fills ShortName, while an ABBR at the definition's own
				// level fills _abbrev, which is a separate field.
				case "TITL":
					factType.Name = line.Text;
					if (line.FindSubTag("ABBR") != null)
					{
						factType.ShortName = line.FindSubTag("ABBR").Text;
					}
					break;

				case "ABBR":
					factType._abbrev = line.Text;
					break;

				case "_VERB":		// We don't use verb/prep from classes at all.
				case "_PREP":
					break;

				default:
					return false;
			}
			
			return true;
		}
	}

	internal class GedcomFactType_Paf5 : GedcomRecord
	{
		public ImportFactType factType;

		public GedcomFactType_Paf5(ImportFactType factType, GedcomLine lines, GedcomImportProvider provider)
		{
			this.factType = factType;
			ProcessLines(lines, provider);
		}

		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			switch (line.Tag)
			{
				case "TYPE":
					// Same flag rules as the PAF 3 reader: a flag is only ever set, never cleared.
					if (line.Text == "I")
					{
						factType.IsForInd = true;
					}
					if (line.Text == "M")
					{
						factType.IsForMrg = true;
					}
					break;

				case "TITL":
					factType.Name = line.Text;
					if (line.FindSubTag("ABBR") != null)
					{
						factType.ShortName = line.FindSubTag("ABBR").Text;
					}
					break;

				case "ABBR":
					factType._abbrev = line.Text;
					break;

				// For now, ignore these.
				case "_SENM":
				case "_SENF":
				case "_SENU":
				case "_SENDOM":
				case "_SENPOM":
				case "_SENDPM":
				case "_SENDOF":
				case "_SENPOF":
				case "_SENDPF":
				case "_SENDOU":
				case "_SENPOU":
				case "_SENDPU":
				case "_DATE_TYPE":
				case "_DESC_FLAG":
				case "_CONF_FLAG":
				case "_PLACE_TYPE":
					break;

				default:
					return false;
			}

			return true;
		}
	}

	internal class GedcomFactType
	{
		public FactTypeID type;
		public string tag;

		public GedcomFactType(FactTypeID defaultFactType, string gedcomTag)
		{
			type = defaultFactType;
			tag = gedcomTag;
		}
	}
}
