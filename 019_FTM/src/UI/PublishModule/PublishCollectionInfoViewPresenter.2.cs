/*
 * Forwards event-broker notifications from the publish module to the injected view: chart or
 * report selection, saved publication selection, settings changes, focus requests and the cases
 * that clear the panel. Handlers read shared entries from the root WorkItem's State and services
 * from the WorkItem. Most handlers use the view and WorkItem without null checks, so both must be
 * set before events arrive. The presenter also raises a global event to create a chart report and
 * offers helpers for service endpoints, online status and sync status. Disposing removes it from
 * the WorkItem's items.
 */
using System;
using FTM.Connectivity;
using FTM.Services;
using FTM.Shared;
using FTM.Shared.Services;
using FTM.UI.Common;
using FTM.UI.PublishModule.Models;
using TaldaTor.Shared.Interfaces;
using FTM.UI.Common.ProgramSettingsInfoChanged;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace FTM.UI.PublishModule {
    /// <summary>
    /// Presenter for the selected publication
    /// </summary>
    public class PublishCollectionInfoViewPresenter : IDisposable {
        private IPublishCollectionInfoView _view;
        private WorkItem _workItem;
        private IPublication _savedPublication;

        public IPublishCollectionInfoView View
        {
            set { this._view = value; }
        }

        /// <summary>
        /// Service instance of the WorkItem
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem { set { this._workItem = value; } }
        #region Publications

        [EventPublication("Publish_CreateChartReport", PublicationScope.Global)]
        public event EventHandler<EventArgs> Publish_CreateChartReport;

        [EventSubscription("Publish_Chart_Report_Selected", ThreadOption.UserInterface)]
        public void OnPublish_Chart_Report_Selected(object sender, EventArgs eventArgs)
        {
            // Unboxing to bool means a missing BookMode entry throws here; while in book mode
            // nothing is forwarded to the view.
            if (!(bool)_workItem.RootWorkItem.State["BookMode"])
            {
                // An absent list casts to null, which the next check skips.
                ChartReportTypesList _chartReports = (ChartReportTypesList)_workItem.RootWorkItem.State["ChartReportTypeList"];

                if (_chartReports != null)
                    this._view.Chart_ReportSelected(_chartReports);
            }
        }

        [EventSubscription("Publish_Category_Selected", ThreadOption.UserInterface)]
        public void Publish_Category_Selected(object sender, FTM.Shared.EventArgs<string> e)
        {
            string category_Selected = e.Data;
            // Only the saved charts and saved reports categories clear the panel; any other
            // category leaves it as is.
            if (category_Selected.Equals(SavedPublicationsResources.I_SavedCharts) || category_Selected.Equals(SavedPublicationsResources.J_SavedReports))
            {
                _view.ClearPanel();
            }
        }

        [EventSubscription("PublicationRemovedFromDatabase", ThreadOption.UserInterface)]
        public void OnPublicationRemovedFromDatabase(object sender, EventArgs e)
        {
            _view.ClearPanel();
        }

        [EventSubscription("PublicationDeselect", ThreadOption.UserInterface)]
        public void OnPublicationDeselect(object sender, EventArgs e)
        {
            _view.ClearPanel();
        }

        [EventSubscription("SavedPublicationSelected", ThreadOption.UserInterface)]
        public void SavedPublicationSelected(object sender, FTM.Shared.EventArgs<IPublication> e)
        {
            // This is the only handler that tolerates a missing event, WorkItem or view, and it
            // simply ignores the event.
            if (e == null || this._workItem == null || _view == null)
                return;

            // The publication is remembered even when the condition below keeps it from the view.
            this._savedPublication = e.Data;

            // Because && binds tighter than ||, this reads as running, or a non-null genealogy
            // book; for example, when the WorkItem is not running, only a genealogy book
            // publication reaches the view.
            if (this._workItem.Status == WorkItemStatus.Running || _savedPublication != null && _savedPublication.Type == BooksChartResource.Books_A_GenealogyBook)
            {
                _view.SavedPublicationSelected(_savedPublication);
            }
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, FTM.Shared.EventArgs<SettingsChanged> e)
        {
            _view.PreferencesChanged(e.Data);
        }

        internal void CreateChartReport()
        {
           
            // With no subscribers this is a no-op; subscribers receive this presenter as sender
            // and null event args.
            if (this.Publish_CreateChartReport != null)
            {
                this.Publish_CreateChartReport(this, null);
            }
        }

        [EventSubscription("FocusPublishCollectionRightView", ThreadOption.UserInterface)]
        public void OnFocusPublishCollectionRightView(object sender, EventArgs eventArgs)
        {
            this._view.ReceiveFocus();
        }

        /// <summary>
        /// Gets the Service URL
        /// </summary>
        /// <param name="location">Location of the requested service</param>
        /// <param name="type">Type of the service requested</param>
        /// <returns>Endpoint of the service</returns>
        internal Endpoint getURL(Location location, string type)
        {
            // The true argument makes the lookup demand the service rather than return null.
            ILocatorService locatorService = _workItem.Services.Get<ILocatorService>(true);
            byte[] certificate = null;
            // A null or empty type leaves the certificate null; otherwise the type string's UTF-8
            // bytes are passed as the certificate.
            if (!(String.IsNullOrEmpty(type)))
            {
                certificate = System.Text.Encoding.UTF8.GetBytes(type);
            }
            return locatorService.GetEndpoint(location, certificate);
        }

        internal bool IsOnline
        {
            get
            {
                var connectionManager = this._workItem.Services.Get<IConnectionManager>();
                // Only the Online state counts; every other connection state yields false.
                if (connectionManager.ConnectionState == ConnectionState.Online)
                {
                    return true;
                }
                return false;
            }

        }

        internal bool IsTreeSynced
        {
            get
            {
                var syncService = this._workItem.Services.Get<ISyncService>();
                // The null-conditional call gives null when the service is absent, so a missing
                // service or a null current state both report false.
                var syncStatus = syncService?.GetCurrentState();
                return syncStatus != null;
            }

        }
        #endregion
        /// <summary>
        /// The finalizer path calls Dispose(false), which does nothing because removal happens only
        /// when disposing.
        /// </summary>
        ~PublishCollectionInfoViewPresenter()
        {
            this.Dispose(false);
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            // Finalization is suppressed because the explicit dispose has already done the
            // cleanup.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Removal happens only on an explicit dispose and only if a WorkItem was injected.
            if (disposing && this._workItem != null)
                this._workItem.Items.Remove(this);

        }

        #endregion
    }
}
