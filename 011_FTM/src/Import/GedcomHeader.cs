using FTM.Data.DB;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;

namespace FTM.Import
{
	class GedcomHeader : GedcomRecord
	{
		public string charset = "";
		public string dst;  /* Destination system */
		public string language;
		public bool isAnsel = false;
		public bool isUTF8 = false;
		public DateTime? created = null;
		public Gedcom Gedcom { get; set; } /* GEDCOM information */

		private FileSourceRecord src = new FileSourceRecord();

		public GedcomHeader()
		{
		}

		public string Source
		{
			get { return src.source; }
		}

		public decimal Version
		{
			get { return src.verNum; }
		}

		public int MajorVersion
		{
			get { return src.majorVer; }
		}

		/// <summary>
		/// Prefers the product name over the system ID and appends the version when present. It
		/// falls back to the generic text only when there is no system ID.
		/// </summary>
		public string CreatedBy
		{

			get
			{
				/* The header may carry no information at all,
				 * or no vendor ID or no version.
				 */
				if (src.source.Length == 0)     /* no system ID, use generic */
					return ImportStrings.ImportCreatedByUnknown;
				if (src.version.Length == 0)    /* no system version */
				{
					if (src.name.Length != 0)      /* best we can do is product name */
						return src.name;
					return src.source;      /* worst we can do is ID */
				}
				/* source,version  use names if available, else system IDs. */
				return (src.name.Length == 0 ? src.source : src.name) + " " + src.version;
			}
		}

		#region Process (Entry function for this class)
		public void Process(GedcomLine line, GedcomImportProvider provider)
		{
			if (line.Tag != "HEAD" && line.Tag != "HEADER")
				provider.OnCriticalError();

			// These dictionaries are static, so they are recreated at each header to start custom
			// type names empty.
			GedcomFactTypes.preCustomInd = new System.Collections.Generic.Dictionary<string, string>();
			GedcomFactTypes.preCustomMrg = new System.Collections.Generic.Dictionary<string, string>();

			ProcessLines(line, provider);
		}
		#endregion
		#region ProcessLine (Overrride implementation of protected virtual in base class)
		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			FTMSchema schema;

			switch (line.Tag)
			{
				case "CHARACTER":               /* character set */
				case "CHAR":
					charset = line.Text;
					// The comparison is exact and case-sensitive, so "ansel" or "UTF8" leaves both
					// flags false. With no CHAR line, charset stays empty and both flags stay
					// false.
					isAnsel = charset == "ANSEL";
					isUTF8 = charset == "UTF-8";
					break;
				case "DEST":                    /* destination system */
				case "DESTINATION":
					dst = line.Text;
					break;
				case "DATE":                    /* create date */
					GedcomDateTime gdt = new GedcomDateTime();

					created = gdt.Process(line, provider, GedcomErrCode.HdrDateMissing, GedcomErrCode.HdrDateBad);
					break;
				case "GEDC":
				case "GEDCOM":
					Gedcom = new Gedcom();
					Gedcom.Process(line, provider);
					break;
				case "LANG":                    /* language used by system */
				case "LANGUAGE":
					language = line.Text;
					break;
				case "SOUR":                    /* export system ID */
				case "SOURCE":
					src.Process(line, provider);
					break;
				case "_SCHEMA":                  /* misc extra info in FTM extension headers */
					schema = new FTMSchema();
					// _SCHEMA fills in the source only when no SOUR line was read before it.
					if (src.source.Length == 0)
					{
						src.source = "FTW";
						src.name = "Family Tree Maker";
					}
					foreach (GedcomLine ln in line.Lines)
					{
						schema.Process(ln, provider);
					}
					break;
				default:
					break;
			}
			return true;
		}
		#endregion
	}
}
