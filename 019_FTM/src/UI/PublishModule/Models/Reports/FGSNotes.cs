using System.Collections.Generic;

namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// Class for holding notes associated with a person in a FGS
    /// </summary>
    public sealed class FGSNotes
    {
        /// <summary>
        /// Notes starts as an empty list, so notes can be added without a null check; the setter
        /// can still replace it with null.
        /// </summary>
        public FGSNotes()
        {
            notes = new List<FGSNote>();
        }

        #region Fields
        private int sortIndex;
        private string person;
        private string displayableHeader;
        /// <summary>
        /// Each FGSNote keeps its own DisplayableHeader, separate from the header held here for the
        /// whole group.
        /// </summary>
        private List<FGSNote> notes;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Gets or sets a value indicating the person associated with the notes
        /// </summary>
        public string Person
        {
            get { return this.person; }
            set { this.person = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating the notes
        /// </summary>
        public List<FGSNote> Notes
        {
            get { return this.notes; }
            set { this.notes = value; }
        }

        /// <summary>
        /// Gets or sets the sort index.
        /// </summary>
        /// <value>The sort index.</value>
        public int SortIndex
        {
            get { return this.sortIndex; }
            set { this.sortIndex = value; }
        }

        /// <summary>
        /// Gets or sets the displayable header.
        /// </summary>
        /// <value>The displayable header.</value>
        public string DisplayableHeader
        {
            get { return this.displayableHeader; }
            set { this.displayableHeader = value; }
        }
        #endregion Properties
    }
}
