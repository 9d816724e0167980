/*
 * Keeps the header view and one BasicChartOptions in step. The options come from the work item's
 * ChartOptionsManager when the WorkItem is injected, or from the chart-option selection topic.
 * Each time they are assigned, named consumer handlers are attached so that option events refresh
 * the view. Edits from the view arrive through the internal setters, which write the options only
 * when the value differs and then echo it back under a view Suspender. Disposing detaches this
 * presenter from the work item and from the options.
 */
using System;
using System.Drawing;

using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ChartOptions;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared;
using FTM.Shared;
using FTM.Data;

namespace FTM.UI.PublishModule.Views
{
    public class PublishDetailsHeaderViewPresenter : IDisposable
    {
        /// <summary>
        /// Set by the view's Presenter setter. The option event handlers dereference it, so option
        /// events are expected only after the view is linked.
        /// </summary>
        private PublishDetailsHeaderView _view;
        private WorkItem _workItem;
        private BasicChartOptions _chartOptions;

        /// <summary>
        /// Only the disposing branch does any work, so finalization on its own removes nothing.
        /// </summary>
        ~PublishDetailsHeaderViewPresenter()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Removes this presenter from the work item's items and detaches every consumer before
        /// dropping the options reference; the null checks make a second call do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this._workItem != null)
                {
                    this._workItem.Items.Remove(this);
                    this._workItem = null;
                }

                if (this._chartOptions != null)
                {
                    this.RemoveConsumers();
                    this._chartOptions = null;
                }
            }
        }

        /// <summary>
        /// Each handler is wrapped in a new delegate, and removal still finds the one added in
        /// AddConsumers because delegates with the same target and method compare equal. The names
        /// and handlers must match AddConsumers pair for pair.
        /// </summary>
        private void RemoveConsumers()
        {
            this._chartOptions.RemoveConsumer("Zoom", new ChartOptionEventHandler(this.OnZoomChanged));
            this._chartOptions.RemoveConsumer("ValueChanged", new ChartOptionEventHandler(this.OnChartOptionsValueChange));
            this._chartOptions.RemoveConsumer("PageSetupEvent", new ChartOptionEventHandler(this.OnPageSetupEvent));
            this._chartOptions.RemoveConsumer("ResetEvent", new ChartOptionEventHandler(this.OnResetEventChanged));
            this._chartOptions.RemoveConsumer("PosterPageBreaksEvent", new ChartOptionEventHandler(this.OnPosterPageBreakEvent));
            this._chartOptions.RemoveConsumer("LayoutEvent", new ChartOptionEventHandler(this.OnLayoutEvent));
            this._chartOptions.RemoveConsumer("AllowSmartSnappingEvent", new ChartOptionEventHandler(this.OnAllowSmartSnappingEvent));
            this._chartOptions.RemoveConsumer("DimSmartSnappingEvent", new ChartOptionEventHandler(this.OnDimSmartSnappingEvent));
        }

        public PublishDetailsHeaderView View
        {
            set
            {
                // May run before any options exist, in which case SetUIElements returns without
                // touching the controls.
                this._view = value;
                this._view.SetUIElements(this._chartOptions);
            }
        }

        /// <summary>
        /// Injected by the CompositeUI container. Any failure in looking up "ChartOptionsManager"
        /// or its SelectedItem, such as a missing item or a wrong type, is swallowed, and the
        /// options stay unset until a selection event arrives.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            set
            {
                this._workItem = value;
                try
                {
                    var cm = (ChartOptionsManager)this._workItem.Items["ChartOptionsManager"];
                    this.ChartOptions = cm.SelectedItem;
                }
                catch
                {
                }
            }
        }

        private BasicChartOptions ChartOptions
        {
            get
            {
                return this._chartOptions;
            }
            // Does not detach consumers from the previous options, so callers replacing them must
            // call RemoveConsumers first, as OnChartOptionsSelectionChanged does. A null value
            // clears the field and leaves the view as it is.
            set
            {
                this._chartOptions = value;
                if (this._chartOptions != null)
                {
                    this.AddConsumers();
                    if (this._view != null)
                    {
                        this._view.SetUIElements(this._chartOptions);
                    }
                }
            }
        }

        private void AddConsumers()
        {
            this._chartOptions.AddConsumer("ValueChanged", new ChartOptionEventHandler(this.OnChartOptionsValueChange));
            this._chartOptions.AddConsumer("PageSetupEvent", new ChartOptionEventHandler(this.OnPageSetupEvent));
            this._chartOptions.AddConsumer("Zoom", new ChartOptionEventHandler(this.OnZoomChanged));
            this._chartOptions.AddConsumer("ResetEvent", new ChartOptionEventHandler(this.OnResetEventChanged));
            this._chartOptions.AddConsumer("PosterPageBreaksEvent", new ChartOptionEventHandler(this.OnPosterPageBreakEvent));
            this._chartOptions.AddConsumer("LayoutEvent", new ChartOptionEventHandler(this.OnLayoutEvent));
            this._chartOptions.AddConsumer("AllowSmartSnappingEvent", new ChartOptionEventHandler(this.OnAllowSmartSnappingEvent));
            this._chartOptions.AddConsumer("DimSmartSnappingEvent", new ChartOptionEventHandler(this.OnDimSmartSnappingEvent));
        }

        /// <summary>
        /// Delivered on the UI thread. The old options are detached before the new ones are
        /// assigned, so their events stop reaching this presenter.
        /// </summary>
        [EventSubscription("topic://TaldaTor/FTM/UI/PublishModule/PublishDetailsPreviewContainerViewPresenter/ChartOptionSelection", ThreadOption.UserInterface)]
        public void OnChartOptionsSelectionChanged(object sender, EventArgs<BasicChartOptions> eventArgs)
        {
            if (this._chartOptions != null)
            {
                this.RemoveConsumers();
            }

            ChartOptions = eventArgs.Data;            
        }        

        public void OnViewReady()
        {
        }

        public void OnCloseView()
        {
        }

        /// <summary>
        /// Receives a factor, e.g. 1.5 from "150%", and stores it as the uniform SizeF (1.5, 1.5).
        /// The equality check stops a loop when a handler calls back with the same value. The echo
        /// runs under a Suspender, so rewriting the zoom box is not forwarded again.
        /// </summary>
        internal void SetZoom(float percent)
        {   
            SizeF zoom = new SizeF(percent, percent);
            if (zoom != _chartOptions.Zoom)
            {
                _chartOptions.Zoom = zoom;
                using (_view.CreateSuspender())
                {
                    _view.SetZoom(percent);
                }
            }
        }

        /// <summary>
        /// Same pattern as SetZoom: the option is written only on change and the checkbox is set
        /// under a Suspender. The checkbox's CheckedChanged calls back here with an equal value and
        /// stops.
        /// </summary>
        internal void SetPosterPageBreaks(bool posterPageBreaks)
        {
            if (posterPageBreaks != _chartOptions.PosterPageBreaks)
            {
                _chartOptions.PosterPageBreaks = posterPageBreaks;
                using (_view.CreateSuspender())
                {
                    _view.SetPosterPageBreaks(posterPageBreaks);
                }
            }
        }

        internal void SetSmartSnapping(bool allowSmartSnapping)
        {
            if (allowSmartSnapping != _chartOptions.AllowSmartSnapping)
            {
                _chartOptions.AllowSmartSnapping = allowSmartSnapping;
                using (_view.CreateSuspender())
                {
                    _view.SetSmartSnapping(allowSmartSnapping);
                }
            }
        }

        /// <summary>
        /// The view shows a single percent, taken from the width, so a non-uniform zoom displays
        /// only its width.
        /// </summary>
        public void OnZoomChanged(object sender, ChartOptionsEventArgs args)
        {
            using (_view.CreateSuspender())
            {
                _view.SetZoom(_chartOptions.Zoom.Width);
            }
        }

        /// <summary>
        /// Refreshes the zoom under a Suspender, then redraws every control from the options; a
        /// reset is handled the same way.
        /// </summary>
        public void OnChartOptionsValueChange(object sender, ChartOptionsEventArgs args)
        {
            this.OnZoomChanged(sender, args);
            this._view.SetUIElements(_chartOptions);
        }

        public void OnResetEventChanged(object sender, ChartOptionsEventArgs args)
        {
            this.OnZoomChanged(sender, args);
            this._view.SetUIElements(_chartOptions);
        }

        /// <summary>
        /// Only the paper size label depends on page setup.
        /// </summary>
        public void OnPageSetupEvent(object sender, ChartOptionsEventArgs args)
        {
            this._view.SetPaperSize(_chartOptions.ChartPrintDocument.PaperSizeInInches);
        }

        public void OnPosterPageBreakEvent(object sender, ChartOptionsEventArgs args)
        {
            this._view.SetPosterPageBreaks(_chartOptions.PosterPageBreaks);
        }

        public void OnDimSmartSnappingEvent(object sender, ChartOptionsEventArgs args)
        {
            this._view.SetSmartSnappingDim(_chartOptions.DimSmartSnappingCheckbox);
        }

        public void OnAllowSmartSnappingEvent(object sender, ChartOptionsEventArgs args)
        {
            this._view.SetSmartSnapping(_chartOptions.AllowSmartSnapping);
        }

        public void OnLayoutEvent(object sender, ChartOptionsEventArgs args)
        {
            this._view.LayoutChanged(_chartOptions);
        }

        /// <summary>
        /// Accepts only StringDictionaryEventArgs and ignores other argument types. Each key is
        /// optional: PAGECOUNT must hold an int and CHARTSIZE a SizeF, which the view treats as
        /// inches.
        /// </summary>
        [EventSubscription("topic://TaldaTor/FTM/UI/PublishModule/Views/PublishDetailsPreviewView/PageInformation", Thread=ThreadOption.UserInterface)]
        public void OnPageInformationChanged(object sender, EventArgs args)
        {
            StringDictionaryEventArgs stringDictionaryEventArgs = args as StringDictionaryEventArgs;
            if (stringDictionaryEventArgs != null)
            {
                if (stringDictionaryEventArgs.Keys.Contains("PAGECOUNT"))
                {
                    // update the page count for view
                    this._view.SetPageCount((int)stringDictionaryEventArgs["PAGECOUNT"]);
                }

                if (stringDictionaryEventArgs.Keys.Contains("CHARTSIZE"))
                {
                   this._view.SetChartSize((SizeF)stringDictionaryEventArgs["CHARTSIZE"]);             
                }
                
            }
        }
    }
}
