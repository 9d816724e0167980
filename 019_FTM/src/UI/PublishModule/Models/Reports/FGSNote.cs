namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// Class for holding the notes
    /// </summary>
    public class FGSNote
    {
        #region Fields

        private FGSNoteType type;
        private string noteText;
        private string displayableHeader; 
        #endregion Fields

        #region Properties
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public FGSNoteType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating the text of the note
        /// </summary>
        public string NoteText
        {
            get { return this.noteText; }
            set { this.noteText = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating the grouping caption
        /// </summary>
        public string DisplayableHeader
        {
            // This header belongs to the single note; FGSNotes holds a separate header for the
            // group.
            get { return this.displayableHeader; }
            set { this.displayableHeader = value; }
        }
        #endregion Properties
    }
}
