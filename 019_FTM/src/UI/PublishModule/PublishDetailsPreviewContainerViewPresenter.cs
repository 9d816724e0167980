using System;
using System.Windows.Forms;

using FTM.Charting.Shared.Containers;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ChartOptions;
using FTM.UI.PublishModule.Views;

using TaldaTor.Shared.Interfaces;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.PublishModule
{
    /// <summary>
    /// Presenter of the details preview pane. When the chosen chart or report changes (or the
    /// details work item is activated) it selects the chart's options in the work item's
    /// ChartOptionsManager, publishes them to the chart views, and shows the chart preview
    /// ("PublishDetailsPreviewView") in the pane. A report shows no chart preview here.
    /// </summary>
    public class PublishDetailsPreviewContainerViewPresenter : Presenter<IPublishDetailsPreviewContainerView>
    {
        private PublishDetailsPreviewView _chartPreview;

        /// <summary>
        /// The chart options of the work item, made on first use.
        /// </summary>
        private ChartOptionsManager ChartOptionsManager
        {
            get
            {
                ChartOptionsManager manager = WorkItem.Items["ChartOptionsManager"] as ChartOptionsManager;
                if (manager == null)
                {
                    manager = new ChartOptionsManager();
                    manager.WorkItem = WorkItem;
                    WorkItem.Items.Add(manager, "ChartOptionsManager");
                }
                return manager;
            }
        }

        #region WorkItem Event Handlers

        private void WorkItem_Activated(object sender, EventArgs e)
        {
            LoadPreviewControl();
        }

        #endregion WorkItem Event Handlers

        #region Event Publishers

        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/PublishDetailsPreviewContainerViewPresenter/ChartOptionSelection", PublicationScope.Global)]
        public event EventHandler<EventArgs<BasicChartOptions>> ChartOptionSelection;

        private void PublishChartOptionSelection(BasicChartOptions chartOptions)
        {
            if (ChartOptionSelection != null)
            {
                ChartOptionSelection(this, new EventArgs<BasicChartOptions>(chartOptions));
            }
        }

        #endregion Event Publishers

        #region Event Subscriptions

        [EventSubscription("Publish_Chart_Report_Selected", ThreadOption.UserInterface)]
        public void OnPublish_Chart_Report_Selected(object sender, EventArgs eventArgs)
        {
            // A selection made while the details are hidden is loaded on activation.
            if (WorkItemStatus.Active == WorkItem.Status)
            {
                LoadPreviewControl();
            }
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            View.PreferencesChanged(e.Data);
        }

        [EventSubscription("ShowPublishDetailsPanels", ThreadOption.UserInterface)]
        public void OnShowPublishDetailsPanels(object sender, EventArgs e)
        {
            View.ShowPreview();
        }

        [EventSubscription("HidePublishDetailsPanels", ThreadOption.UserInterface)]
        public void OnHidePublishDetailsPanels(object sender, EventArgs e)
        {
            View.HidePreview();
        }

        #endregion Event Subscriptions

        #region Methods

        /// <summary>
        /// Shows the chart preview of the selected chart, with the chart's options selected and
        /// published; a saved chart's options are set from its publication. With no selection, or
        /// a selection that is no chart, the pane holds no chart preview.
        /// </summary>
        private void LoadPreviewControl()
        {
            GroupedList<ChartReportGroup, ChartReportTypeInfo> reportTypeList =
                WorkItem.RootWorkItem.State["ChartReportTypeList"] as GroupedList<ChartReportGroup, ChartReportTypeInfo>;
            BasicChartOptions chartOptions = null;
            ChartReportTypeInfo item = null;
            if (reportTypeList != null && reportTypeList.SelectedIndex != -1)
            {
                item = reportTypeList.SelectedItem;
                BasicChartOptions typeOptions = BasicChartOptions.GenerateChartOptions(item.Type, false);
                if (typeOptions != null)
                {
                    typeOptions.Dispose();
                    chartOptions = ChartOptionsManager.Get(item.Type);
                    if (item.Publication != null && item.Publication.Category == PublicationCategory.Chart && !String.IsNullOrEmpty(item.Publication.Xml))
                    {
                        chartOptions.Set(PersistableChart.Factory(item.Publication.Xml).ChartOptionsXml);
                        // The saved chart's root as its tree holds it, and its publication, which
                        // the chart's later changes are saved to.
                        IPerson rootPerson = WorkItem.Services.Get<IDataService>().People.Get(chartOptions.ChartState.PersonID);
                        if (rootPerson != null)
                        {
                            chartOptions.SetRootPerson(rootPerson, false);
                        }
                        chartOptions.PublicationID = item.Publication.ID;
                    }
                }
            }

            if (chartOptions == null)
            {
                View.SetPreviewControl(null, String.Empty);
                View.ClearCaption();
                return;
            }

            ChartOptionsManager.SelectedType = item.Type;
            PublishChartOptionSelection(chartOptions);

            if (_chartPreview == null)
            {
                _chartPreview = WorkItem.Items.AddNew<PublishDetailsPreviewView>("PublishDetailsPreviewView");
            }
            View.SetPreviewControl(_chartPreview, item.DisplayableText);
        }

        #endregion Methods

        #region Overrides

        public override void OnBuiltUp(String id)
        {
            WorkItem.Activated += new EventHandler(WorkItem_Activated);
        }

        public override void OnTearingDown()
        {
            WorkItem.Activated -= new EventHandler(WorkItem_Activated);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _chartPreview != null)
            {
                WorkItem.Items.Remove(_chartPreview);
                _chartPreview.Dispose();
                _chartPreview = null;
            }
            base.Dispose(disposing);
        }

        #endregion Overrides
    }
}
