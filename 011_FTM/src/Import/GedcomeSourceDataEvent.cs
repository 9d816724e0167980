/*
 * Holds the EVEN line inside a source DATA block. The constructor accepts EVEN or EVENT, keeps the
 * line's own text unless it is a cross reference, and takes DATE, PLAC and ROLE from its
 * sub-lines, with the last of each winning.
 */
using FTM.Data.DB;

namespace FTM.Import
{
    // ----------------------------------------------------------------------
    internal class GedcomeSourceDataEvent : GedcomRecord
    {
        #region Infrastructure fields

        string _text;
        string _date,
               _place,
               _role;

        #endregion

        // ------------------------------------------------------------------
        private GedcomeSourceDataEvent()
        {
        }

        // ------------------------------------------------------------------
        internal GedcomeSourceDataEvent(GedcomLine line, GedcomImportProvider provider)
        {
            // line must be data
            if (line.Tag != "EVEN" && line.Tag != "EVENT")
            {
                provider.OnCriticalError();
            }

            // is there a text part?
            if (!line.IsXRef && !line.HasXRef)
            {
                // Text is kept only when the line neither is nor carries an xref, so a pointer is
                // never stored as event text.
                _text = line.Text;
            }

            ProcessLines(line, provider);
        }

        // ----------------------------------------------------------------------
        internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
        {
            switch (line.Tag)
            {
                case "DATE":
                    _date = line.Text;
                    break;

                case "PLAC":
                    _place = line.Text;
                    break;

                case "ROLE":
                    _role = line.Text;
                    break;
                default:
                    // Other tags return false, so the base walk treats them as unhandled.
                    return false;
            }

            return true;
        }
    }
}
