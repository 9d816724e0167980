/*
 * Holds the options for the source bibliography report and decides which data changes force it to
 * rebuild. Changing the annotated format discards the built items. Only changes to master sources
 * or sources count as relevant data changes.
 */
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.ReportsWPF.Common;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.SourceBiblio
{
    public class SourceBiblioContext : BaseReportContext
    {
        bool _useAnnotatedFormat;
        public bool UseAnnotatedFormat
        {
            get { return _useAnnotatedFormat; }
            set
            {
                // Assigning the current value returns early, so the items are not rebuilt for
                // nothing.
                if (_useAnnotatedFormat == value)
                    return;
                _useAnnotatedFormat = value;

                this.InvalidateItems();
            }
        }

        public SourceBiblioContext(IDataService ds) : base(ds) {
        }

        protected override bool CheckDataChangesImpl(IReportDataChangeWatcher dcw)
        {
            return dcw.HasChangedMasterSource || dcw.HasChangedSource;
        }
    }
}
