/*
 * Parses the DATA block under a source citation. The constructor requires a DATA line and walks
 * its sub-lines, keeping the last TEXT, DATE, NOTE, AGNC and EVEN values; only Text and Date are
 * exposed to callers.
 */
using FTM.Data.DB;

namespace FTM.Import
{
    // ----------------------------------------------------------------------
    internal class GedcomSourceData : GedcomRecord
    {
        #region Infrastructure fields
        string _text;
        string _date;
        string _note;
        string _agency;
        /// <summary>
        /// Built from an EVEN sub-line, which parses its own DATE, PLAC and ROLE.
        /// </summary>
        GedcomeSourceDataEvent _event;
        #endregion

        public string Text { get { return _text; } }
        public string Date { get { return _date; } }

        // ------------------------------------------------------------------
        private GedcomSourceData()
        {
        }

        // ------------------------------------------------------------------
        internal GedcomSourceData(GedcomLine line, GedcomImportProvider provider)
        {
            // line must be data
            if (line.Tag != "DATA")
            {
                provider.OnCriticalError();
            }

            // Sub-lines arrive one by one in ProcessLine; repeated tags overwrite, so a second
            // TEXT replaces the first.
            ProcessLines(line, provider);
        }

        // ----------------------------------------------------------------------
        internal override bool ProcessLine(GedcomLine line, GedcomImportProvider provider)
        {
            switch (line.Tag)
            {
                case "EVEN":
                    _event = new GedcomeSourceDataEvent(line, provider);
                    break;

                case "AGNC":
                    _agency = line.Text;
                    break;

                case "NOTE":
                    _note = line.Text;
                    break;

                case "TEXT":
                    _text = line.Text;
                    break;

                case "DATE":
                    _date = line.Text;
                    break;

                default:
                    // Unknown tags return false and are left to the base walk.
                    return false;
            }

            return true;
        }
    }
}
