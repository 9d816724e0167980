using System;
using FTM.Data.DB;
using TaldaTor.Shared;

namespace FTM.Import
{
    /// <summary>
    /// Summary for GedcomPlace.
    /// This deals with figuring out what to do with the gedcom place data when importing,
    /// and how it differs from what PLAC can handle.
    /// </summary>
    internal class GedcomPlace
    {
        /// <summary>
        /// Without a MAP sub-structure the place is stored by name alone.
        /// </summary>
        internal static void ProcessPlace(IDbFact fact, GedcomLine line, GedcomImportProvider provider)
        {
            // See if there's a Map attached to the PLAC tag, and handle
            // the particulars of finding the Padigree Mapping information
            // in that substructure, which is not part of the conventional 
            // gedcom spec.
            GedcomLine mapLine = null;
            if (line.NumLines > 0)
            {
                mapLine = line.lines.Find(l => l.Tag.ToUpper() == "MAP");
            }
                       
            // If there is no map tag, then the program works as normal
            if (mapLine == null)
            {
                provider.DbWrapper.CreateOrGetPlace(fact, line.Text, null);
                return;
            }

            float latitude = 0.0f;
            float longitude = 0.0f;
            string tag;
            // Values look like "N51.5" or "W0.12": the first character is the hemisphere and the
            // rest the number. A missing or unparsable value stays 0.
            for (int x = 0; x < mapLine.NumLines; ++x)
            {
                tag = mapLine.lines[x].Tag;
                if (tag == "LATI")
                {
                    float.TryParse(mapLine.lines[x].Text.Substring(1), out latitude);
                    if (mapLine.lines[x].Text[0] == 'S')
                        latitude *= -1;
                }
                else if (tag == "LONG")
                {
                    float.TryParse(mapLine.lines[x].Text.Substring(1), out longitude);
                    if (mapLine.lines[x].Text[0] == 'W')
                        longitude *= -1;
                }
            }

            // Stored in radians: 51.5 degrees becomes about 0.899.
            PlaceName placeName = new PlaceName(line.Text, null,
                (float?)(latitude * Math.PI / 180.0),
                (float?)(longitude * Math.PI / 180.0));
            provider.DbWrapper.CreateOrGetPlace(fact, line.Text, placeName);
        }
    }
}
