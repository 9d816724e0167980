using System;

using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ChartOptions;
using FTM.UI.PublishModule.Utilities;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// Presenter of the chart preview. It hands the view the selected chart options (the work
    /// item's ChartOptionsManager, then each chart option selection of the preview container) and
    /// the tree's publication assistant.
    /// </summary>
    public class PublishDetailsPreviewViewPresenter : Presenter<IPublishDetailsPreviewView>
    {
        private BasicChartOptions _chartOptions;

        /// <summary>
        /// The options of the chart the view shows: the selection last published, else the
        /// selected options of the work item's ChartOptionsManager.
        /// </summary>
        public BasicChartOptions ChartOptions
        {
            get
            {
                if (_chartOptions == null && WorkItem != null)
                {
                    ChartOptionsManager manager = WorkItem.Items["ChartOptionsManager"] as ChartOptionsManager;
                    if (manager != null)
                    {
                        _chartOptions = manager.SelectedItem;
                        AddConsumers();
                    }
                }
                return _chartOptions;
            }
        }

        /// <summary>
        /// The publication assistant the Publish workspace keeps in the root work item's state.
        /// </summary>
        public PublicationManagerAssistant PublicationManagerAssistant
        {
            get { return (PublicationManagerAssistant)WorkItem.RootWorkItem.State["PublicationManagerAssistant"]; }
        }

        [EventSubscription("topic://TaldaTor/FTM/UI/PublishModule/PublishDetailsPreviewContainerViewPresenter/ChartOptionSelection", ThreadOption.UserInterface)]
        public void OnChartOptionsSelectionChanged(object sender, EventArgs<BasicChartOptions> eventArgs)
        {
            // A null selection keeps the options last shown.
            if (eventArgs.Data != null)
            {
                RemoveConsumers();
                _chartOptions = eventArgs.Data;
                AddConsumers();
                View.ChartOptions = _chartOptions;
            }
        }

        /// <summary>
        /// A change of the boxes' spacing or sizes lays the shown chart out again.
        /// </summary>
        private void AddConsumers()
        {
            if (_chartOptions != null)
            {
                _chartOptions.AddConsumer("SpacingEvent", OnSpacingEvent);
            }
        }

        private void RemoveConsumers()
        {
            if (_chartOptions != null)
            {
                _chartOptions.RemoveConsumer("SpacingEvent", OnSpacingEvent);
            }
        }

        public void OnSpacingEvent(object sender, ChartOptionsEventArgs eventArgs)
        {
            View.SpacingChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                RemoveConsumers();
                _chartOptions = null;
            }
            base.Dispose(disposing);
        }
    }
}
