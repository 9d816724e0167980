/*
 * Groups one person's report notes with a sort index and a header. Every member is a plain
 * property, and only the note list gets a non-default starting value.
 */
using System.Collections.Generic;

namespace FTM.UI.PublishModule.Models.Reports
{
    public sealed class FGSNotes
    {
        #region -- Member Variables --
        private int sortIndex;
        private string person;
        private string displayableHeader;
        private List<FGSNote> notes;

        #endregion

        #region -- Constructor --

        public FGSNotes()
        {
            // Starting with an empty list lets callers add notes at once, although the Notes
            // setter can still replace the list with any value, null included.
            notes = new List<FGSNote>();
        }

        #endregion

        #region -- Properties --

        public string Person
        {
            get { return person; }
            set { person = value; }
        }

        public List<FGSNote> Notes
        {
            get { return notes; }
            set { notes = value; }
        }

        public int SortIndex
        {
            get { return sortIndex; }
            set { sortIndex = value; }
        }

        public string DisplayableHeader
        {
            get { return displayableHeader; }
            set { displayableHeader = value; }
        }

        #endregion
    }
}
