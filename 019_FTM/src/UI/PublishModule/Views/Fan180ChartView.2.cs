/*
 * Provides the 180-degree fan chart gadget, which creates its own presenter and registers it with
 * the injected work item. When a gadget-loaded event concerns this view, it lets the presenter
 * publish its initial data, and it forwards invalidation as a global broker topic. On dispose it
 * unregisters the presenter before base cleanup and itself afterwards.
 */
using System;
using System.Collections.Generic;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Services;

using FTM.Shared;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Charting.Shared.Gadgets;

using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Gadgets;
using TaldaTor.Shared.Utilities;
using TaldaTor.Shared.Exceptions;
using TaldaTor.Shared.Utilities.Localization;

namespace FTM.UI.PublishModule.Views
{
    public class Fan180ChartView : BasicFan180ChartView
    {
        protected WorkItem _workItem;

        public Fan180ChartView()
        {
        }

        public Fan180ChartView(BaseChartOptions chartOptions)
            : base(chartOptions)
        {
        }

        /// <summary>
        /// The base class calls this to obtain the presenter stored in _presenter; GadgetLoaded
        /// expects it to be a Fan180ChartViewPresenter.
        /// </summary>
        protected override BasicGraphChartViewPresenter GeneratePresenter()
        {
            return new Fan180ChartViewPresenter();
        }

        #region WorkItem Dependency
        
        [ServiceDependency]
        public WorkItem WorkItem
        {
            set 
            { 
                _workItem = value;
                // Adding the presenter to the work item's items lets the framework inject its
                // dependencies and wire its event subscriptions.
                _workItem.Items.Add(_presenter);
                WorkItemLoaded();
            }
        }

        /// <summary>
        /// Called after every work item injection; it currently does nothing.
        /// </summary>
        private void WorkItemLoaded()
        {
            
        }

        #endregion WorkItem Dependency

        #region Handlers

        public override void GadgetLoaded(GadgetLoadedEventArgs eventArgs)
        {
            // Events meant for other gadgets are ignored. After base loading, the presenter is
            // told the view is ready; if the presenter is not a Fan180ChartViewPresenter, the
            // as-cast yields null.
            if (ShouldHandleEvent(eventArgs))
            {
                base.GadgetLoaded(eventArgs);

                (_presenter as Fan180ChartViewPresenter).ViewLoaded();
            }
        }
        
        /// <summary>
        /// Invalidate is overridden to publish this global topic with null arguments, and does
        /// nothing when there are no subscribers.
        /// </summary>
        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Models/GraphChartView/Invalidate", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> InvalidateEventHandler;        
        public override void Invalidate()
        {
            if (InvalidateEventHandler != null)
            {
                InvalidateEventHandler(this, null);
            }
        }

        #endregion

        #region IDisposable Members
        public override void Dispose()
        {
            if (_workItem != null)
            {
                // The presenter is removed before base.Dispose and the view after it, so the work
                // item holds neither once disposal ends.
                _workItem.Items.Remove(_presenter);
            }
                       
            base.Dispose();
            if (_workItem != null)
            {
                _workItem.Items.Remove(this);
            }
        }

        #endregion IDisposable Members
    }
}
