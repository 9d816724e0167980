/*
 * Holds one report note as three mutable values (a note type, its text and a header string),
 * exposed through plain get/set properties that do no validation or defaulting.
 */
using System;

namespace FTM.UI.PublishModule.Models.Reports
{
    public class FGSNote
    {
        #region -- Member Variables --

        private FGSNoteType type;
        private string noteText;
        private string displayableHeader;

        #endregion

        #region -- Properties --

        public FGSNoteType Type
        {
            get { return type; }
            set { type = value; }
        }

        public string NoteText
        {
            get { return noteText; }
            set { noteText = value; }
        }

        public string DisplayableHeader
        {
            get { return displayableHeader; }
            set { displayableHeader = value; }
        }

        #endregion
    }
}
