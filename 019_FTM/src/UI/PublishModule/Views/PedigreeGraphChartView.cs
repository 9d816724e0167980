/*
 * Screen version of the pedigree graph chart view. It creates its own presenter and registers that
 * presenter with the injected WorkItem. For gadget load events it handles, it runs the base
 * loading and then notifies the presenter. Invalidate raises a global topic that differs from the
 * book view's topic. Unlike the book view, it reads no graphics generator and keeps its WorkItem
 * reference after Dispose.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FTM.Charting.Shared;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using FTM.Shared;
using TaldaTor.Shared;
using FTM.UI.PublishModule.Models;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace FTM.UI.PublishModule.Views
{
    public class PedigreeGraphChartView : BasicPedigreeGraphChartView
    {
        protected WorkItem _workItem;

        public PedigreeGraphChartView()
            : base()
        {
        }

        public PedigreeGraphChartView(BaseChartOptions chartOptions)
            : base(chartOptions)
        {
        }

        /// <summary>
        /// GadgetLoaded casts _presenter to this type, so returning another type would make its
        /// ViewLoaded call fail.
        /// </summary>
        protected override BasicGraphChartViewPresenter GeneratePresenter()
        {
            return new PedigreeGraphChartViewPresenter();
        }

        [ServiceDependency]
        public WorkItem WorkItem
        {
            set
            {
                _workItem = value;

                // The presenter must already exist here; adding it lets CompositeUI inject and
                // wire it.
                _workItem.Items.Add(_presenter);
                WorkItemLoaded();

            }
        }
        private void WorkItemLoaded()
        {
        }

        public override void GadgetLoaded(GadgetLoadedEventArgs eventArgs)
        {
            // When ShouldHandleEvent rejects the event, base loading and the presenter
            // notification are both skipped.
            if (ShouldHandleEvent(eventArgs))
            {
                base.GadgetLoaded(eventArgs);

                (_presenter as PedigreeGraphChartViewPresenter).ViewLoaded();
            }
        }

        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Models/GraphChartView/Invalidate", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> InvalidateEventHandler;
        /// <summary>
        /// Subscribers of the book view's Invalidate topic do not receive this one.
        /// </summary>
        public override void Invalidate()
        {
            if (InvalidateEventHandler != null)
            {
                InvalidateEventHandler(this, null);
            }
        }

        /// <summary>
        /// The presenter is removed before base disposal and the view after it. Without an injected
        /// WorkItem, only base.Dispose runs.
        /// </summary>
        public override void Dispose()
        {
            if (_workItem != null)
            {
                _workItem.Items.Remove(_presenter);
            }
            base.Dispose();
            if (_workItem != null)
            {
                _workItem.Items.Remove(this);
            }

        }
    }
}
