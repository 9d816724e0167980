/*
 * Holds the options of the notes report. Every setter ignores a value equal to the current one;
 * otherwise it stores the value and calls InvalidateItems, because each option changes which notes
 * become rows. All options start false. CheckDataChangesImpl asks for a refresh whenever any note
 * changed, without checking which person it belongs to.
 */
using FTM.UI.PublishModule;

using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.Notes
{
    public class NotesContext : BasePersonsReportContext
    {
        private bool _showPrivateNotes;
        private bool _showPersonNotes;
        private bool _showResearchNotes;
        private bool _showFactNotes;
        private bool _showRelationshipNotes;

        public bool ShowPrivateNotes
        {
            get => _showPrivateNotes;
            set
            {
                if (_showPrivateNotes == value)
                {
                    return;
                }

                _showPrivateNotes = value;
                InvalidateItems();
            }
        }

        public bool ShowPersonNotes
        {
            get => _showPersonNotes;
            set
            {
                if (_showPersonNotes == value)
                {
                    return;
                }

                _showPersonNotes = value;
                InvalidateItems();
            }
        }

        public bool ShowResearchNotes
        {
            get => _showResearchNotes;
            set
            {
                if (_showResearchNotes == value)
                {
                    return;
                }

                _showResearchNotes = value;
                InvalidateItems();
            }
        }

        public bool ShowFactNotes
        {
            get => _showFactNotes;
            set
            {
                if (_showFactNotes == value)
                {
                    return;
                }

                _showFactNotes = value;
                InvalidateItems();
            }
        }

        public bool ShowRelationshipNotes
        {
            get => _showRelationshipNotes;
            set
            {
                if (_showRelationshipNotes == value)
                {
                    return;
                }

                _showRelationshipNotes = value;
                InvalidateItems();
            }
        }

        public NotesContext(IDataService ds) : base(ds)
        {
        }

        /// <summary>
        /// Unlike the media context, there is no narrowing here, so a note change on a person
        /// outside the report still triggers a refresh.
        /// </summary>
        protected override bool CheckDataChangesImpl(IReportDataChangeWatcher dcw)
        {
            return dcw.HasChangedNote;
        }
    }
}
