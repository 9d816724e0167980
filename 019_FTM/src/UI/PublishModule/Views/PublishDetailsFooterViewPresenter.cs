/*
 * Keeps the publish footer view in step with the selected chart options and with the page
 * information from the preview. When the WorkItem is injected, the presenter reads the manager's
 * selected options and registers three named consumers on them. Each consumer reads the paper size
 * again from the options' print document. An event-broker topic for selection changes moves the
 * subscriptions to the new options, and a page-information topic pushes the page count and chart
 * size. Dispose removes the presenter from the WorkItem and unregisters its consumers.
 */
using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.CompositeUI.EventBroker;

using FTM.Shared;
using FTM.UI.Common;
using FTM.Charting.Shared.Containers.EventArgs;
using System.Drawing;
using System.Drawing.Printing;
using System.Collections.Generic;
using FTM.UI.Common.Services;
using FTM.UI.PublishModule.Models.ChartOptions;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Drawing;

namespace FTM.UI.PublishModule.Views
{
    public class PublishDetailsFooterViewPresenter : IDisposable
    {
        #region Private Fields
        private PublishDetailsFooterView _view;
        private WorkItem _workItem;
        /// <summary>
        /// These are the options whose consumers are currently registered; null means no consumers
        /// are registered.
        /// </summary>
        private BasicChartOptions _chartOptions = null;
        #endregion Private Fields

        #region Destructor and IDisposable
        /// <summary>
        /// The finalizer calls Dispose(false), which touches no other objects.
        /// </summary>
        ~PublishDetailsFooterViewPresenter()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Unsubscribing and leaving the WorkItem happen only when Dispose is called
            // explicitly.
            if (disposing)
            {
                if (_workItem != null)
                    _workItem.Items.Remove(this);
                if (_chartOptions != null)
                    RemoveConsumers();
            }
        }
        #endregion Destructor and IDisposable

        #region Public Properties
        public PublishDetailsFooterView View
        {
            set
            {
                _view = value;
            }
        }

        /// <summary>
        /// The setter expects an item stored under "ChartOptionsManager" that can be cast to
        /// ChartOptionsManager.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            set
            {
                this._workItem = value;
                var manager = (ChartOptionsManager)this._workItem.Items["ChartOptionsManager"];
                _chartOptions = manager.SelectedItem;
                // With no selection, nothing is subscribed until a selection event arrives.
                if (_chartOptions != null)
                    AddConsumers();
            }
        }
        #endregion Public Properties
        #region AddRemove Consumers
        /// <summary>
        /// Consumers are keyed by event-name strings; RemoveConsumers must use the same three
        /// names.
        /// </summary>
        private void AddConsumers()
        {
            _chartOptions.AddConsumer("ValueChanged", new ChartOptionEventHandler(OnChartOptionsValueChange));
            _chartOptions.AddConsumer("PageSetupEvent", new ChartOptionEventHandler(OnPageSetupEvent));
            _chartOptions.AddConsumer("ResetEvent", new ChartOptionEventHandler(OnResetEventChanged));
        }

        /// <summary>
        /// It passes fresh delegates, which equal the ones added because .NET delegates compare by
        /// target and method.
        /// </summary>
        private void RemoveConsumers()
        {
            _chartOptions.RemoveConsumer("ValueChanged", new ChartOptionEventHandler(OnChartOptionsValueChange));
            _chartOptions.RemoveConsumer("PageSetupEvent", new ChartOptionEventHandler(OnPageSetupEvent));
            _chartOptions.RemoveConsumer("ResetEvent", new ChartOptionEventHandler(OnResetEventChanged));
        }
        #endregion AddRemove Consumers
        #region Event Consumers

        [EventSubscription("topic://TaldaTor/FTM/UI/PublishModule/PublishDetailsPreviewContainerViewPresenter/ChartOptionSelection",
            ThreadOption.UserInterface)]
        public void OnChartOptionsSelectionChanged(object sender, EventArgs<BasicChartOptions> eventArgs)
        {
            // The old options are unsubscribed before switching, so they stop updating this
            // footer.
            if (_chartOptions != null)
                RemoveConsumers();
            _chartOptions = eventArgs.Data;
            if (_chartOptions != null)
            {
                AddConsumers();
                // The paper size is shown at once, without waiting for a value change; this needs
                // _view to be set already.
                _view.SetPaperSize(_chartOptions.ChartPrintDocument.PaperSizeInInches);
            }
        }

        public void OnViewReady()
        {

        }

        public void OnCloseView()
        {
            // nothing to do

        }


        [EventSubscription("topic://TaldaTor/FTM/UI/PublishModule/Views/PublishDetailsPreviewView/PageInformation", 
            Thread = ThreadOption.UserInterface)]
        public void OnPageInformationChanged(object sender, EventArgs args)
        {
            // Only StringDictionaryEventArgs are used, and either key may be missing. The values
            // are cast directly, so the publisher must store an int under PAGECOUNT and a SizeF
            // under CHARTSIZE.
            var sda = args as StringDictionaryEventArgs;
            if (sda != null)
            {
                if (sda.Keys.Contains("PAGECOUNT"))
                    _view.SetPageCount((int)sda["PAGECOUNT"]);
                if (sda.Keys.Contains("CHARTSIZE"))
                    _view.SetChartSize((SizeF)sda["CHARTSIZE"]);
            }
        }

        public void OnChartOptionsValueChange(object sender, ChartOptionsEventArgs args)
        {
            // Value change, page setup and reset all refresh the paper size the same way and
            // ignore their arguments.
            _view.SetPaperSize(_chartOptions.ChartPrintDocument.PaperSizeInInches);
        }

        public void OnPageSetupEvent(object sender, ChartOptionsEventArgs args)
        {
            _view.SetPaperSize(_chartOptions.ChartPrintDocument.PaperSizeInInches);
        }

        public void OnResetEventChanged(object sender, ChartOptionsEventArgs args)
        {
            _view.SetPaperSize(_chartOptions.ChartPrintDocument.PaperSizeInInches);
        }

        #endregion Event Consumers
    }
}
