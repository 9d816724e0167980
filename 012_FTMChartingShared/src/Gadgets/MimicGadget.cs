/*
 * Keeps a gadget pinned at a fixed offset from another gadget it follows. The public constructor
 * subscribes to the followed gadget's bounds, location and size events. The base handlers are
 * empty, so subclasses decide when to call Mimic, which moves this gadget to the target's location
 * plus relativeLocation. Setting Location recomputes relativeLocation, and Dispose unsubscribes
 * before the base teardown.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using FTM.Shared.Logging;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Drawing;

namespace FTM.Charting.Shared.Gadgets
{
    public abstract class MimicGadget : BaseGadget, IDisposable
    {
        protected IGadget gadgetToMimic;
        protected PointF relativeLocation;

        protected MimicGadget()
            : base()
        {
            this.zOrder = 2;
        }

        public MimicGadget(IGadget gadgetToMimic)
            : this()
        {
            this.gadgetToMimic = gadgetToMimic;

            // Only this constructor subscribes; a subclass using the protected one must set
            // gadgetToMimic and call AddEventHandlers itself.
            AddEventHandlers();
        }

        public IGadget GadetToMimic { get { return this.gadgetToMimic; } }

        public PointF RelativeLocation { get { return this.relativeLocation; } set { this.relativeLocation = value; } }

        protected virtual void Mimic()
        {
            if (this.gadgetToMimic != null)
            {
                // Example: a target at (5,5) with relativeLocation (1,-1) places this gadget at
                // (6,4).
                PointF p = new PointF(this.gadgetToMimic.Location.X + this.relativeLocation.X,
                                      this.gadgetToMimic.Location.Y + this.relativeLocation.Y);
                this.Location = p;
            }
        }

        public virtual void GadgetBoundsHandler(object sender, GadgetBoundsEventArgs eventArgs)
        {
        }

        public virtual void GadgetLocationHandler(object sender, GadgetLocationEventArgs eventArgs)
        {
        }

        public virtual void GadgetSizeHandler(object sender, GadgetSizeEventArgs eventArgs)
        {
        }

        /// <summary>
        /// Each call adds another subscription to every event, so repeated calls make the handlers
        /// fire more than once.
        /// </summary>
        public void AddEventHandlers()
        {
            if (this.gadgetToMimic != null)
            {
                this.gadgetToMimic.GadgetBoundsEvent += new GadgetBoundsDelegate(GadgetBoundsHandler);
                this.gadgetToMimic.GadgetLocationEvent += new GadgetLocationDelegate(GadgetLocationHandler);
                this.gadgetToMimic.GadgetSizeEvent += new GadgetSizeDelegate(GadgetSizeHandler);
            }
        }

        public void RemoveEventHandlers()
        {
            // Any exception thrown while unsubscribing is caught and discarded. New delegate
            // instances still unsubscribe, because delegates compare by target and method.
            try
            {
                if (this.gadgetToMimic != null)
                {
                    this.gadgetToMimic.GadgetBoundsEvent -= new GadgetBoundsDelegate(GadgetBoundsHandler);
                    this.gadgetToMimic.GadgetLocationEvent -= new GadgetLocationDelegate(GadgetLocationHandler);
                    this.gadgetToMimic.GadgetSizeEvent -= new GadgetSizeDelegate(GadgetSizeHandler);
                }
            }
            catch
            {
            }
        }

        public override PointF Location
        {
            get => base.Location;
            set
            {
                base.Location = value;

                if (this.gadgetToMimic != null)
                {
                    // Moving this gadget re-derives the offset, so a target at (5,5) and a new
                    // location of (7,5) give (2,0). When Mimic sets Location, the offset comes out
                    // unchanged.
                    this.relativeLocation.X = base.Location.X - this.gadgetToMimic.Location.X;
                    this.relativeLocation.Y = base.Location.Y - this.gadgetToMimic.Location.Y;
                }
            }
        }

        public override void Dispose()
        {
            this.RemoveEventHandlers();
            base.Dispose();
        }
    }
}
