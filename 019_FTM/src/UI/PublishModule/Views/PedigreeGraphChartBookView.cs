/*
 * Book-page variant of the pedigree graph chart view. It creates its own presenter and adds it to
 * the injected WorkItem once that WorkItem is set. When a gadget load event applies to this view,
 * it first picks up a graphics generator from the event arguments, then runs the base handling,
 * then tells the presenter the view is loaded. Invalidate raises a global broker topic instead of
 * repainting. Dispose takes presenter and view out of the WorkItem before base disposal and then
 * clears the reference.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Views.GraphView;
using FTM.UI.PublishModule.Models;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace FTM.UI.PublishModule.Views
{
    public class PedigreeGraphChartBookView : BasicPedigreeGraphChartBookView
    {
        protected WorkItem _workItem;

        public PedigreeGraphChartBookView(RectangleF pageTemplateRectangle)
            : base(pageTemplateRectangle)
        {
        }

        public PedigreeGraphChartBookView(BaseChartOptions chartOptions)
            : base(chartOptions)
        {
        }

        /// <summary>
        /// GadgetLoaded later casts _presenter to PedigreeGraphChartBookViewPresenter. If this
        /// returned another type, that cast would give null and the ViewLoaded call would throw.
        /// </summary>
        protected override BasicGraphChartViewPresenter GeneratePresenter()
        {
            return new PedigreeGraphChartBookViewPresenter();
        }

        [ServiceDependency]
        public WorkItem WorkItem
        {
            set
            {
                _workItem = value;

                // Adding the presenter to Items lets CompositeUI build it up, which injects its
                // WorkItem and wires its publications and subscriptions. The setter expects
                // _presenter to exist already.
                _workItem.Items.Add(_presenter);
                WorkItemLoaded();

            }
        }
        private void WorkItemLoaded()
        {

        }

        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Models/StandardPedigreeView/Invalidate", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> InvalidateEventHandler;
        /// <summary>
        /// Base Invalidate is not called, and nothing happens when the topic has no subscriber.
        /// </summary>
        public override void Invalidate()
        {
            if (InvalidateEventHandler != null)
            {
                InvalidateEventHandler(this, null);
            }
        }

        public override void Dispose()
        {
            if (_workItem != null)
            {
                // The presenter is removed first, and only if it exists. The view itself is
                // removed next, and base.Dispose runs after both; the null reset makes a second
                // Dispose skip the removals.
                if (_presenter != null) _workItem.Items.Remove(_presenter);

                _workItem.Items.Remove(this);
            }
            base.Dispose();

            _workItem = null;
        }

        public override void GadgetLoaded(GadgetLoadedEventArgs eventArgs)
        {
            // Events meant for another view are ignored entirely, including the presenter
            // notification.
            if (ShouldHandleEvent(eventArgs))
            {
                // When the key is absent, the graphics generator already held is kept.
                if (eventArgs.Keys.Contains("GRAPHICSGENERATOR"))
                {
                    graphicsGenerator = (IGraphicsGenerator)eventArgs["GRAPHICSGENERATOR"];
                }

                base.GadgetLoaded(eventArgs);

                (_presenter as PedigreeGraphChartBookViewPresenter).ViewLoaded();
            }
        }
    }
}
