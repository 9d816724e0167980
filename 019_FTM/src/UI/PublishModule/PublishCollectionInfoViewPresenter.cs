/*
 * Relays global event-broker events to the publish collection info view and answers the view's
 * questions through services of the injected WorkItem. Clearing events, chart and report selection
 * (genealogy mode only), saved publication selection, settings changes and focus requests each
 * call one view method. The view can raise a global event to create a chart or report, get an
 * endpoint, and check online and sync state. Only SavedPublicationSelected checks for a missing
 * view or WorkItem, so both setters must run before other events arrive. Dispose removes the
 * presenter from the WorkItem's Items.
 */
using FTM.Connectivity;
using FTM.Services;
using System;
using System.Collections.Generic;
using FTM.UI.PublishModule.Models;
using System.Text;
using FTM.UI.Common;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule
{
    public class PublishCollectionInfoViewPresenter : IDisposable
    {
        private IPublishCollectionInfoView _view;
        private WorkItem _workItem;

        /// <summary>
        /// Global scope delivers this event to subscribers in any work item. It is raised only by
        /// CreateChartReport.
        /// </summary>
        [EventPublication("Publish_CreateChartReport", PublicationScope.Global)]
        public event EventHandler<EventArgs> Publish_CreateChartReport;

        // <summary>
        // View designated by WorkItem to be used for display.
        // </summary>
        public IPublishCollectionInfoView View
        {
            set
            {
                this._view = value;
            }
        }

        // <summary>
        // Stores a reference to the injected WorkItem. WorkItem deactivates the presenter when
        // its WorkItem is deactivated so the WoekItem instance must be injected into the presenter.
        // </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            set
            {
                this._workItem = value;
            }
        }

        /// <summary>
        /// Runs only if Dispose was never called. Dispose(false) does nothing, since the class
        /// holds no unmanaged resources.
        /// </summary>
        ~PublishCollectionInfoViewPresenter()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            // After an explicit Dispose, the finalizer has nothing left to do.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Remove references
                if (this._workItem != null)
                {
                    // Takes the presenter out of the WorkItem's Items so the container no longer
                    // holds it.
                    this._workItem.Items.Remove(this);
                }
            }
            // else free unmanaged resources, none.
        }

        [EventSubscription("Publish_Chart_Report_Selected", ThreadOption.UserInterface)]
        public void OnPublish_Chart_Report_Selected(object sender, EventArgs eventArgs)
        {
            // BookMode must be stored in the root state as a bool for the unboxing cast to
            // succeed. When it is true, the selection is ignored.
            if (!(bool)this._workItem.RootWorkItem.State["BookMode"]) // Genealogy mode
            {
                ChartReportTypesList chartsReportsList = (ChartReportTypesList)_workItem.RootWorkItem.State["ChartReportTypeList"];
                // A missing list leaves the view unchanged instead of passing it null.
                if (chartsReportsList != null)
                {
                    _view.Chart_ReportSelected(chartsReportsList);
                }
            }
        }


        [EventSubscription("Publish_Category_Selected", ThreadOption.UserInterface)]
        public void Publish_Category_Selected(object sender, FTM.Shared.EventArgs<string> e)
        {
            string data = (string)e.Data;
            // Only the saved charts and saved reports categories clear the panel. Selecting any
            // other category leaves it as it is.
            if (data.Equals(SavedPublicationsResources.I_SavedCharts) || data.Equals(SavedPublicationsResources.J_SavedReports))
            {
                _view.ClearPanel();
            }
        }

        [EventSubscription("PublicationRemovedFromDatabase", ThreadOption.UserInterface)]
        public void OnPublicationRemovedFromDatabase(Object sender, EventArgs e)
        {
            _view.ClearPanel();
        }

        [EventSubscription("PublicationDeselect", ThreadOption.UserInterface)]
        public void OnPublicationDeselect(Object sender, EventArgs e)
        {
            _view.ClearPanel();
        }

        /// <summary>
        /// Holds the last publication received by SavedPublicationSelected, which can be null.
        /// </summary>
        private IPublication _savedPublication;

        [EventSubscription("SavedPublicationSelected", ThreadOption.UserInterface)]
        public void SavedPublicationSelected(object sender, FTM.Shared.EventArgs<IPublication> e)
        {
            // Events that arrive before the view and WorkItem are injected are dropped, and the
            // previous publication is kept.
            if (e == null || _workItem == null || _view == null) return;

            _savedPublication = e.Data;
            // The view updates for any selection while the work item is inactive. Otherwise it
            // updates only for saved books (chosen in book mode, where the chart and report
            // selection leaves the panel as it is), so a null publication updates it only when
            // the work item is inactive.
            if ((_workItem.Status == WorkItemStatus.Inactive) || (_savedPublication != null && _savedPublication.Category == PublicationCategory.Book))
            {
                _view.SavedPublicationSelected(_savedPublication);
            }
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, FTM.Shared.EventArgs<FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            _view.PreferencesChanged(e.Data);
        }

        [EventSubscription("FocusPublishCollectionRightView", ThreadOption.UserInterface)]
        public void OnFocusPublishCollectionRightView(object sender, EventArgs eventArgs)
        {
            _view.ReceiveFocus();
        }

        internal void CreateChartReport()
        {
            // With no subscribers the event field is null. Subscribers receive null as the
            // EventArgs.
            if (Publish_CreateChartReport != null)
                Publish_CreateChartReport(this, null);
        }

        internal Endpoint getURL(FTM.Services.Location location, string type)
        {
            // Passing true makes a missing locator service throw instead of returning null.
            ILocatorService service = _workItem.Services.Get<ILocatorService>(true);

            byte[] originPayload = null;
            // IsNullOrEmpty already covers null. A non-empty type is UTF-8 encoded, so "ab" gives
            // two bytes. Null or an empty string sends a null payload.
            if (type != null && !string.IsNullOrEmpty(type))
            {
                originPayload = UTF8Encoding.UTF8.GetBytes(type);
            }

            return service.GetEndpoint(location, originPayload);
        }

        internal bool IsOnline
        {
            get
            {
                // Online is true only for the Online connection state. Any other state reads as
                // offline.
                return (this._workItem.Services.Get<IConnectionManager>().ConnectionState == ConnectionState.Online);
            }
        }

        internal bool IsTreeSynced
        {
            get
            {
                // The null-conditional makes both a missing sync service and a null current state
                // report false.
                return _workItem.Services.Get<FTM.Shared.Services.ISyncService>()?.GetCurrentState() != null;
            }
        }
    }
}
