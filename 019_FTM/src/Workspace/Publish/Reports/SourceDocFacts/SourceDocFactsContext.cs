/*
 * Holds the display options of the documented-facts report, and each setter ignores an unchanged
 * value. The preferred-facts and citation-notes options discard the built items, because they
 * change what an item contains. The rating option only requests a new layout.
 */
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.ReportsWPF.Common;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.SourceDocFacts
{
    public class SourceDocFactsContext : BasePersonsReportContext
    {
        bool _preferredFactsOnly;
        public bool PreferredFactsOnly
        {
            get { return _preferredFactsOnly; }
            set
            {
                // The early return avoids rebuilding the items when the same value is assigned
                // again.
                if (_preferredFactsOnly == value)
                    return;
                _preferredFactsOnly = value;

                // The items are rebuilt because the sources read this filter when they load, so it
                // decides which facts appear at all.
                this.InvalidateItems();
            }
        }

        bool _includeCitationNotes;
        public bool IncludeCitationNotes
        {
            get { return _includeCitationNotes; }
            set
            {
                if (_includeCitationNotes == value)
                    return;
                _includeCitationNotes = value;
                // The notes are added to each item when it is created, so the existing items have
                // to be discarded.
                this.InvalidateItems();
            }
        }

        bool _includeCitationRating;
        public bool IncludeCitationRating // caused by relayout, doc footers might change
        {
            get { return _includeCitationRating; }
            set
            {
                if (_includeCitationRating == value)
                    return;
                _includeCitationRating = value;
                this.InvalidateLayout();
            }
        }

        public SourceDocFactsContext(IDataService ds) : base(ds)
        {
        }
    }
}
