/*
 * Makes a page indicator clickable: a single click reports the location of the indicator's linked
 * gadget, mapped out of page coordinates, to listeners. Each constructor mirrors a base one and
 * registers interest in single-click actions. GadgetLoaded picks up the action listener and the
 * graphics generator from the load args. TakeAction uses both, and Dispose detaches the stored
 * listener.
 */
using System.Drawing;

using FTM.Shared.Logging;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Gadgets
{
    public class PageIndicatorActionGadget : PageIndicatorGadget
    {
        protected ActionListener actionCallback;
        protected BaseChartOptions chartOptions;

        /// <summary>
        /// TakeAction raises this event; AddActionListener and RemoveActionListner subscribe and
        /// unsubscribe through it.
        /// </summary>
        protected event ActionListener actionListnerEvent;

        public PageIndicatorActionGadget(IGadget gadgetToMimic, 
                                          RectangleF referenceBounds,
                                          Relationship relationship, 
                                          Position position, 
                                          Direction direction, 
                                          float offsetX, 
                                          float offsetY,
                                          BaseChartOptions chartOptions) 
            : base(gadgetToMimic, referenceBounds, relationship, position, direction, offsetX, offsetY) 
        {
            this.chartOptions = chartOptions;
            this.AcceptAction(typeof(SingleClickActionEventArgs), true);
        }


        public PageIndicatorActionGadget(IGadget gadgetToMimic, 
                                          Relationship relationship, 
                                          Position position, 
                                          Direction direction, 
                                          float offsetX, 
                                          float offsetY,
                                          BaseChartOptions chartOptions)
            : base(gadgetToMimic, relationship, position, direction, offsetX, offsetY)
        {
            this.chartOptions = chartOptions;
            this.AcceptAction(typeof(SingleClickActionEventArgs), true);
        }

        /// <summary>
        /// This overload passes the target's own bounds as the reference rectangle for placement.
        /// </summary>
        public PageIndicatorActionGadget(IGadget gadgetToMimic, 
                                         Relationship relationship, 
                                         Position position, 
                                         Direction direction,
                                         PointF offset,
                                         BaseChartOptions chartOptions)
            : base(gadgetToMimic, gadgetToMimic.Bounds, relationship, position, direction, offset)
        {
            this.chartOptions = chartOptions;
            this.AcceptAction(typeof(SingleClickActionEventArgs), true);
        }

        public PageIndicatorActionGadget(IGadget gadgetToMimic,
                                         RectangleF referenceBounds,
                                         Relationship relationship,
                                         Position position,
                                         Direction direction,
                                         PointF offset,
                                         BaseChartOptions chartOptions)
            : base(gadgetToMimic, referenceBounds, relationship, position, direction, offset)
        {
            this.chartOptions = chartOptions;
            this.AcceptAction(typeof(SingleClickActionEventArgs), true);
        }

        public override void GadgetLoaded(GadgetLoadedEventArgs eventArgs)
        {
            if (this.ShouldHandleEvent(eventArgs))
            {
                // An absent key keeps any callback already stored. A present key whose value is
                // not an ActionListener stores null.
                if(eventArgs.ContainsKey(EventArgConstants.ACTIONLISTENER))
                {
                    this.actionCallback = eventArgs[EventArgConstants.ACTIONLISTENER] as ActionListener;
                }

                if(this.actionCallback != null)
                {
                    // Each load that has a callback adds another subscription, so loading twice
                    // makes the listener fire twice.
                    this.AddActionListener(this.actionCallback);
                }
                
                // The generator is read on every load and replaces the previous one. TakeAction
                // skips the graphics conversion when it is null.
                this.graphicsGenerator = eventArgs[EventArgConstants.GRAPHICSGENERATOR] as IGraphicsGenerator;

                base.GadgetLoaded(eventArgs);
            }
        }

        public override void Dispose()
        {
            if (this.actionCallback != null)
            {
                // Only the listener stored during loading is removed; listeners added directly
                // through AddActionListener stay subscribed.
                this.RemoveActionListner(this.actionCallback);
                this.actionCallback = null;
            }

            base.Dispose();
        }

        public override bool Selected 
        {
            // Always false and ignores assignment, so this indicator can never be selected.
            get { return false; }
            set { }
        }

        public override bool Selectable
        {
            get { return false; }
            set { }
        }

        public override void Select() {}

        public override void Unselect() {}

        public override bool TakeAction(SingleClickActionEventArgs eventArgs)
        {
            bool took_action = false;

            // The location comes from the linked gadget, not from this one, and so does the page.
            PageIndicatorGadget pageGadget = this.LinkedGadget as PageIndicatorGadget;

            Page page = pageGadget.Page;
            PointF location = pageGadget.Location;

            if (page != null)
            {
                // Walks from middle view space up through page content space to the page's parent
                // space. With no page, the raw location is sent unchanged.
                location = page.MiddleView.MapToParentSpace(location);
                location = page.MapMyContentSpaceToMySpace(location);
                location = page.MapToParentSpace(location);

                if (this.graphicsGenerator != null)
                {
                    // A scratch Graphics set to the chart's unit and zoom applies the zoom scale
                    // to the point, so a zoom of (2,1.5) turns (3,4) into (6,6). GraphicsUtils
                    // then converts the point between the Device and Page coordinate spaces.
                    Graphics graphics = this.graphicsGenerator.CreateGraphics();
                    graphics.PageUnit = this.chartOptions.GraphicsUnit;
                    graphics.ScaleTransform(this.chartOptions.Zoom.Width, this.chartOptions.Zoom.Height);

                    location = MatrixUtils.TransformPoint(graphics.Transform, location);
                    location = GraphicsUtils.TransformPoint(graphics, 
                        System.Drawing.Drawing2D.CoordinateSpace.Device,
                        System.Drawing.Drawing2D.CoordinateSpace.Page,
                        location);
                }
            }

            SingleClickActionEventArgs actionListenerEventArgs = new SingleClickActionEventArgs();
            // Listeners find the point under the key "LOCATION".
            actionListenerEventArgs.Add("LOCATION", location);

            if (this.actionListnerEvent != null)
            {
                // Returns true only when at least one listener was subscribed and invoked.
                this.actionListnerEvent.Invoke(this, actionListenerEventArgs);
                took_action = true;
            }
            
            return took_action;
        }

        public override void AddActionListener(ActionListener actionListener)
        {
            this.actionListnerEvent += actionListener;
        }

        public override void RemoveActionListner(ActionListener actionListener)
        {
            this.actionListnerEvent -= actionListener;
        }
    }
}
