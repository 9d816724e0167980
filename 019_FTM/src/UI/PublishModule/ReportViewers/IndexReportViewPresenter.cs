/*
 * Presenter for the book index report. It starts from fresh IndexReportOptions, not stored
 * preferences, and keeps its wrapper so it can hand the report a BookIndexer saved in the root
 * work item's state. The presenter regenerates the report when program settings change. Selecting
 * a person only records the root person.
 */
using System;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.Shared;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Views;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.ReportWPF.UI;
using FTM.Workspace.Publish.Reports;

namespace FTM.UI.PublishModule.ReportViewers
{
    public sealed class IndexReportViewPresenter : TypedPublishDetailsEditReportViewPresenter<IndexReportOptions>
    {
        /// <summary>
        /// Kept as a field so SetupReportSpecificSettings can pass the indexer to the same report
        /// object.
        /// </summary>
        private IndexReportWrapper _wrapper;

        public IndexReportViewPresenter(IDataService dbManager) : base(dbManager)
        {
            this.ReportOptions = new IndexReportOptions();
            _wrapper = new IndexReportWrapper();
            SetReportObject(_wrapper);
        }

        public override void SetupReportSpecificSettings()
        {
            base.SetupReportSpecificSettings();
            // If the state value is not a BookIndexer, the cast yields null and null is passed on
            // to the wrapper.
            BookIndexer refIndexer = this.WorkItem.RootWorkItem.State["SavedBookIndexer"] as BookIndexer;

            _wrapper?.SetIndexer(refIndexer);
        }

        /// <summary>
        /// ThreadOption.UserInterface delivers this event on the UI thread, so the view can be
        /// called directly.
        /// </summary>
        [EventSubscription("ProgramSettingsChanged", ThreadOption = ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<SettingsChanged> e)
        {
            View.GenerateReport(ReportGenerationType.Auto);
        }

        /// <summary>
        /// Only Item1 is used, and no report is generated here.
        /// </summary>
        public override void OnPersonSelected(object sender, EventArgs<System.Tuple<IPerson, bool>> e)
        {
            ReportOptions.RootPerson = e.Data.Item1;
        }
    }
}
