/*
 * Presents the table of contents report. It starts from fresh TableOfContentsReportOptions instead
 * of saved preferences. The wrapper is kept in a field so setup can later pass it the BookIndexer
 * stored in the root work item's "SavedBookIndexer" state. Person selection only records the root
 * person, and global refresh is ignored.
 */
using FTM.Workspace.Publish.Reports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.Shared;
using System;
using TaldaTor.Shared.Interfaces;
using FTM.Data;
using FTM.Charting.Shared.Models;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace FTM.UI.PublishModule.Views
{
    public sealed class TableOfContentsReportViewPresenter : TypedPublishDetailsEditReportViewPresenter<TableOfContentsReportOptions>
    {
        private TOCReportWrapper _wrapper;

        public TableOfContentsReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            this.ReportOptions = new TableOfContentsReportOptions();
            this.SetReportObject(_wrapper = new TOCReportWrapper());
        }

        public override void SetupReportSpecificSettings()
        {
            base.SetupReportSpecificSettings();

            // The as-cast yields null when the state entry is missing or of another type, and that
            // null is passed on to the wrapper.
            BookIndexer indexer = this.WorkItem.RootWorkItem.State["SavedBookIndexer"] as BookIndexer;
            if (_wrapper != null)
            {
                _wrapper.SetIndexer(indexer);
            }
        }

        public override void OnPersonSelected(object sender, EventArgs<Tuple<IPerson, bool>> e)
        {
            // Only Item1 is used; the bool in Item2 is ignored and no report regeneration starts
            // here.
            this.ReportOptions.RootPerson = e.Data.Item1;
        }

        public override void OnGlobalRefresh(object sender, EventArgs e)
        {
            //nothing
        }
    }
}
