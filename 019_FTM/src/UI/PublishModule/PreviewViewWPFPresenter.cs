/*
 * Shows the currently selected report in a WPF preview and passes export and print requests on to
 * it. The broker event "PublishPreviewReportWrapperChanged" arrives on the UI thread and swaps in
 * a new ReportWrapper. When that happens, handlers are detached from the old wrapper and attached
 * to the new one, its page index is reset, and the view is given its paginator. After that, the
 * wrapper's paginator create and die notifications keep the view's paginator in step. Every share
 * and print method does nothing while no wrapper is set, and the PDF and image exports also pass a
 * BookIndexer read from root work item state.
 */
using System;

using FTM.UI.PublishModule.ReportsWPF;
using FTM.Shared;
using FTM.UI.PublishModule.Properties;
using FTM.Reports;
using FTM.Workspace.Publish.Reports;
using TaldaTor.Shared.Interfaces;

using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.PublishModule
{
	public class PreviewViewWPFPresenter : Presenter<IPreviewViewWPF>
	{
        private IDataService _dbManager;

        public IDataService DataManager
        {
            get
            {
                return _dbManager;
            }
        }

		private ReportWrapper _reportWrapper;

		public ExportFeatures ExportFeatures
		{
			get
			{
				// When no wrapper has been received yet, None is returned instead of dereferencing
				// null.
				return _reportWrapper != null ? _reportWrapper.ExportFeatures : ExportFeatures.None;
			}
		}

        public PreviewViewWPFPresenter([ServiceDependency] IDataService dbManager) : base()
        {
            _dbManager = dbManager;
        }

        [EventSubscription("PublishPreviewReportWrapperChanged", ThreadOption = ThreadOption.UserInterface)]
        public void OnPaginatorCreated(object sender, FTM.Shared.EventArgs<ReportWrapper> args)
        {
            // Detaching from the previous wrapper before replacing it stops that wrapper's
            // paginator events from still updating this view.
            if (_reportWrapper != null)
            {
                _reportWrapper.PaginatorDidCreate -= new Action<ReportWrapper, ReportPaginator>(OnPaginatorDidCreate);
                _reportWrapper.PaginatorWillDie -= new Action<ReportWrapper, ReportPaginator>(OnPaginatorWillDie);
            }

            _reportWrapper = args.Data;

            if (_reportWrapper != null)
            {
                _reportWrapper.PaginatorDidCreate += new Action<ReportWrapper, ReportPaginator>(OnPaginatorDidCreate);
                _reportWrapper.PaginatorWillDie += new Action<ReportWrapper, ReportPaginator>(OnPaginatorWillDie);
                // -1 is the same page index that OnPrint falls back to when the view is not a
                // PublishDetailsPreviewViewWPF.
                _reportWrapper.CurrentPageIndex = -1;
            }

            // A null wrapper clears the view's paginator, so the preview never keeps showing a
            // stale report.
            base.View.SetReportPaginator(_reportWrapper != null ? _reportWrapper.Paginator : null);
        }

        private void OnPaginatorDidCreate(ReportWrapper wrp, ReportPaginator paginator)
        {
            base.View.SetReportPaginator(paginator);
        }

        private void OnPaginatorWillDie(ReportWrapper wrp, ReportPaginator paginator)
		{
			// The view drops the paginator before the wrapper disposes of it, so it never holds
			// one that is going away.
			base.View.SetReportPaginator(null);
		}

        public void OnShareAsPdf(PostExportAction postAction)
        {
            // The "as" cast yields null when the "SavedBookIndexer" entry is missing or of another
            // type, and the export receives that null.
            var bookIndexer = base.WorkItem.RootWorkItem.State["SavedBookIndexer"] as BookIndexer;
            if (_reportWrapper != null)
                _reportWrapper.OnExportPDF(postAction, bookIndexer);
        }

        public void OnShareAsHtml(PostExportAction postAction)
		{
			if (_reportWrapper != null)
                _reportWrapper.OnExportHtml(postAction);
		}

        public void OnShareAsRtf(PostExportAction postAction)
        {
            if (_reportWrapper != null)
                _reportWrapper.OnExportText(postAction);
        }

        public void OnShareAsCsv(PostExportAction postAction)
        {
            if (_reportWrapper != null)
                _reportWrapper.OnExportCsv(postAction);
        }

        public void OnShareAsImage(PostExportAction postAction)
        {
            var bookIndexer = base.WorkItem.RootWorkItem.State["SavedBookIndexer"] as BookIndexer;
            if (_reportWrapper != null)
                _reportWrapper.OnExportImage(postAction, bookIndexer);
        }

        public void OnPrint()
        {
            // If the view is not a PublishDetailsPreviewViewWPF, -1 is passed as the page index.
            if (_reportWrapper != null)
                _reportWrapper.OnPrint((base.View as PublishDetailsPreviewViewWPF)?.CurrentPageIndex ?? -1);
        }

		internal void OnCurrentPageIndexChanged(int currentPageIndex)
		{
			// There is no null check here, so a call made before any wrapper has arrived throws
			// NullReferenceException.
			_reportWrapper.CurrentPageIndex = currentPageIndex;
		}
	}
}
