/*
 * Draws a small labelled box on one of eight sides or corners of a reference rectangle and keeps
 * it there as the gadget it mimics moves or resizes. The constructors fix its size first, then
 * SetupLocation computes its position. Because SetupLocation goes through MimicGadget's Location
 * setter, the offset from the target is recorded, and each bounds, size or location event from the
 * target reapplies that offset through Mimic. Relationship, direction, hint, message, linked
 * gadget and page are carried for other code. The message is drawn centred inside the box, which
 * widens to fit it.
 */
using System.Drawing;

using FTM.Shared.Fonts;
using FTM.Charting.Shared.Drawing;

namespace FTM.Charting.Shared.Gadgets
{
    public class PageIndicatorGadget : MimicGadget
    {
        /// <summary>
        /// WRONG, LOST and NONE are the values that a new or disposed indicator holds.
        /// </summary>
        public enum Relationship { CHILD, SPOUSE, PARENT, CLONE, WRONG };
        public enum Direction { ABOVE, BELOW, LOST };
        public enum Position { TOP_LEFT, CENTER_LEFT, BOTTOM_LEFT, TOP_CENTER, BOTTOM_CENTER, TOP_RIGHT, CENTER_RIGHT, BOTTOM_RIGHT, NONE };

        protected Position position = Position.NONE;
        protected PointF offset;
        protected Relationship relationship = Relationship.WRONG;
        protected Direction direction = Direction.LOST;
        protected string hint = string.Empty;
        protected string message = string.Empty;

        protected bool linked = false;
        protected IGadget linkedGadget = null;
        protected Page page = null;

        public PageIndicatorGadget(
            IGadget gadgetToMimic, 
            RectangleF referenceBounds,
            Relationship relationship,
            Position position,
            Direction direction,
            float offsetX,
            float offsetY)
            : base(gadgetToMimic)
        {
            // Size is set before SetupLocation because the placement formulas subtract this
            // gadget's width and height.
            this.Size = new SizeF(0.15f, 0.15f);
            this.position = position;
            this.offset = new PointF(offsetX, offsetY);
            this.relationship = relationship;
            this.direction = direction;

            // With no target, no placement is done and the gadget stays where the base left it.
            if (gadgetToMimic != null)
            {
                this.SetupLocation(referenceBounds, this.position, this.offset);
            }
        }

        /// <summary>
        /// These shorter overloads use the target's own bounds as the reference rectangle.
        /// </summary>
        public PageIndicatorGadget(
            IGadget gadgetToMimic,
            Relationship relationship,
            Position position,
            Direction direction,
            float offsetX,
            float offsetY)
            : this(gadgetToMimic, gadgetToMimic.Bounds, relationship, position, direction, offsetX, offsetY)
        {
        }


        public PageIndicatorGadget(
            IGadget gadgetToMimic,
            Relationship relationship,
            Position position,
            Direction direction,
            PointF offset)
            : this(gadgetToMimic, gadgetToMimic.Bounds, relationship, position, direction, offset.X, offset.Y)
        {
        }


        public PageIndicatorGadget(
            IGadget gadgetToMimic,
            RectangleF referenceBounds,
            Relationship relationship,
            Position position,
            Direction direction,
            PointF offset)
            : this(gadgetToMimic, referenceBounds, relationship, position, direction, offset.X, offset.Y)
        {
        }


        protected void SetupLocation(RectangleF parentBounds, Position position, PointF offset)
        {

            this.position = position;
            this.offset = offset;

            // Placement starts at the reference rectangle's top-left corner. Position.NONE keeps
            // that point and ignores the offset.
            PointF p = new PointF(parentBounds.Left, parentBounds.Top);

            switch (this.position)
            {
                // Example with reference (10,20,4,2), a size of 0.15 and zero offset: TOP_LEFT
                // gives (9.85,20), with the box's right edge touching the rectangle's left edge.
                case Position.TOP_LEFT:
                    p.X = parentBounds.Left - this.Bounds.Width + offset.X;
                    p.Y = parentBounds.Top + offset.Y;
                    break;
                case Position.CENTER_LEFT:
                    p.X = parentBounds.Left - this.Bounds.Width + offset.X;
                    // Centres the box vertically: 2/2 + 20 - 0.075 = 20.925 for the example
                    // rectangle.
                    p.Y = parentBounds.Height / 2.0f + parentBounds.Top - this.Bounds.Height / 2.0f + offset.Y;
                    break;
                case Position.BOTTOM_LEFT:
                    p.X = parentBounds.Left - this.Bounds.Width + offset.X;
                    p.Y = parentBounds.Bottom - this.Bounds.Height + offset.Y;
                    break;
                case Position.TOP_CENTER:
                    // Places the box above the rectangle, centred horizontally: X = 10 + 2 - 0.075
                    // = 11.925 and Y = 20 - 0.15 = 19.85.
                    p.X = parentBounds.Left + parentBounds.Width / 2.0f - this.Bounds.Width / 2.0f + offset.X;
                    p.Y = parentBounds.Top - this.Bounds.Height + offset.Y;
                    break;
                case Position.BOTTOM_CENTER:
                    p.X = parentBounds.Left + parentBounds.Width / 2.0f - this.Bounds.Width / 2.0f + offset.X;
                    // Places the box just below the rectangle: Y = 22 for the example.
                    p.Y = parentBounds.Bottom + offset.Y;
                    break;
                case Position.TOP_RIGHT:
                    // The right-hand positions start at the rectangle's right edge, so X = 14 for
                    // the example.
                    p.X = parentBounds.Right + offset.X;
                    p.Y = parentBounds.Top + offset.Y;
                    break;
                case Position.CENTER_RIGHT:
                    p.X = parentBounds.Right + offset.X;
                    p.Y = parentBounds.Height / 2.0f + parentBounds.Location.Y - this.Bounds.Height / 2.0f + offset.Y;
                    break;
                case Position.BOTTOM_RIGHT:
                    p.X = parentBounds.Right + offset.X;
                    p.Y = parentBounds.Bottom - this.Bounds.Height + offset.Y;
                    break;
                default:
                    break;
            }

            // Setting Location here also records the offset from the target's location, which
            // Mimic later reapplies.
            this.Location = p;
        }

        public Position GadgetPosition { get { return this.position; } }

        public PointF Offset { get { return this.offset; } }

        public Relationship GadgetRelationship { get { return this.relationship; } }

        public Direction GadgetDirection { get { return this.direction; } }

        public string Hint 
        { 
            get { return this.hint; }
            set { this.hint = value; }
        }

        public string Message
        {
            get { return this.message; }
            set { this.message = value; }
        }

        public bool Linked
        {
            get { return this.linked; }
        }

        public IGadget LinkedGadget 
        { 
            get { return this.linkedGadget; }
            // Assigning a value marks the indicator as linked, even when the value is null;
            // nothing in this class clears the flag.
            set { this.linkedGadget = value; this.linked = true; }
        }

        public Page Page 
        {
            get { return this.page; }
            set { this.page = value; }
        }

        /// <summary>
        /// Both clip hooks do nothing, replacing the base class's clip handling for this gadget.
        /// </summary>
        public override void SetupClip(DrawableEventArgs eventArgs) {}

        public override void TeardownClip(DrawableEventArgs eventArgs) {}

        public override void DrawMidground(object sender, DrawableEventArgs eventArgs)
        {
            base.DrawMidground(sender, eventArgs);

            Pen p = new Pen(Brushes.Black);
            p.Width = 0.010416667f;
            using(p)
            {
                Font font = FontFactory.CreateFont("Arial", 8.0f);
                using (font)
                {
                    SizeF data_string_size = eventArgs.Graphics.MeasureString(this.Message, font);
                    
                    // The width only grows to fit the message, and the change persists after
                    // drawing; the height stays as set.
                    if (data_string_size.Width > this.Width)
                    {
                        this.Width = data_string_size.Width;
                    }

                    // The box is drawn after the resize, so the white box covers the full measured
                    // text.
                    eventArgs.Graphics.DrawRectangle(p, Brushes.White, this.LogicalBounds);

                    StringFormat format = new StringFormat();
                    using (format)
                    {
                        format.Alignment = StringAlignment.Center;
                        eventArgs.Graphics.DrawString(this.Message, font, Brushes.Black, this.LogicalBounds, format);
                    }
                }
            }
        }

        public override void GadgetBoundsHandler(object sender, GadgetBoundsEventArgs eventArgs)
        {
            // Every change to the target reapplies the stored offset.
            this.Mimic();
        }

        public override void GadgetSizeHandler(object sender, GadgetSizeEventArgs eventArgs)
        {
            this.Mimic();
        }

        public override void GadgetLocationHandler(object sender, GadgetLocationEventArgs eventArgs)
        {
            this.Mimic();
        }

        public override void Dispose()
        {
            // Values are reset to their sentinels before the base unsubscribes from the target.
            this.hint = "disposed";
            this.message = "disposed";
            this.linkedGadget = null;
            this.page = null;

            this.position = Position.NONE;
            this.relationship = Relationship.WRONG;
            this.direction = Direction.LOST;
            base.Dispose();
        }
    }
}
