/*
 * Attaches a place to a fact, adding coordinates when the place line has a MAP child with LATI and
 * LONG values.
 */
using System;
using TaldaTor.Shared;
using FTM.Data.DB;
using FTM.Data.NextDB;

namespace FTM.Import
{
	class GedcomPlace
	{
		internal static void ProcessPlace(IDbFact fact, GedcomLine line, GedcomImportProvider provider)
		{
			GedcomLine mapLine = null;


			if (line.NumLines > 0)
			{
				// MAP is matched case-insensitively, and only the first MAP child is used.
				mapLine = line.Lines.Find(l => l.Tag.ToUpper() == "MAP");
			}

			if (mapLine == null)
			{
				// No map lines is a simple place name.
				provider.DbWrapper.CreateOrGetPlace(fact, @line.Text);
			}
			else
			{
				// Map lines mean there are coordinates.
				float lat = 0;
				float lon = 0;

				for (int k = 0; k < mapLine.NumLines; k++)
				{
					if (mapLine.Lines[k].Tag == "LATI")
					{
						// The first character is the hemisphere letter and the rest is the number;
						// S and W negate it, and an unparsable number leaves 0.
						float.TryParse(mapLine.Lines[k].Text.Substring(1), out lat);
						if (mapLine.Lines[k].Text[0] == 'S')          // 'S' = South 'N' = North 'W' = West 'E' = East
							lat *= -1;
					}
					else if (mapLine.Lines[k].Tag == "LONG")
					{
						float.TryParse(mapLine.Lines[k].Text.Substring(1), out lon);
						if (mapLine.Lines[k].Text[0] == 'W')      // 'N','E','S','W'
							lon *= -1;
					}
				}

				// Degrees become radians, for example N51.5 gives about 0.8988 and W0.12 about
				// -0.0021.
				PlaceName place = new PlaceName(@line.Text, null, (float)((lat * Math.PI) / 180.0), (float)((lon * Math.PI) / 180.0));
				provider.DbWrapper.CreateOrGetPlace(fact, @line.Text, place);
			}
		}
	}
}
