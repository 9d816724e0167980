using System;
using System.Globalization;

namespace FTM.Import
{
	/// <summary>
	/// Handles the header's SOUR subrecord: the exporting system's ID, product name and version,
	/// with the version also kept as a number and as its major part.
	/// </summary>
	class FileSourceRecord : GedcomRecord
	{
		public string source = String.Empty;
		public string name = String.Empty;
		public string version = String.Empty;
		public decimal verNum;
		public int majorVer;

		public void Process(GedcomLine line, GedcomImportProvider provider)
		{
			source = line.Text ?? String.Empty;
			ProcessLines(line, provider);
		}

		internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
		{
			switch (line.Tag)
			{
				case "VERS":
				case "VERSION":
					version = line.Text ?? String.Empty;
					// "5.2.1" gives 5.2 and major version 5; text that is not a number leaves 0.
					string[] parts = version.Trim().Split('.');
					int major;
					if (int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out major))
					{
						majorVer = major;
						string num = parts.Length > 1 ? parts[0] + "." + parts[1] : parts[0];
						decimal.TryParse(num, NumberStyles.Number, CultureInfo.InvariantCulture, out verNum);
					}
					break;

				case "NAME":
					name = line.Text ?? String.Empty;
					break;

				case "CORP":
				case "CORPORATION":
				case "DATA":
					break;

				default:
					return false;
			}
			return true;
		}
	}
}
