using System.Linq;
using System.Drawing;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;
using FTM.Shared;

namespace FTM.Charting.Shared.Gadgets
{
	/// <summary>
	/// This gadget is drawn in the corner of another object to aid in that object being resized by a user
	/// </summary>
	public class ResizeGadget : ImageGadget
	{
		/// <summary>
		/// The handle is a fixed 0.25 x 0.25 square drawn from the image shared by all instances.
		/// It is selectable, hittable and moveable so the user can drag it.
		/// </summary>
		public ResizeGadget( IGadget gadgetToResize ) : base( resizeImage, LayoutPosition.STRETCH )
		{
			this.gadgetToResize = gadgetToResize;
			this.Size = new SizeF( .25f, .25f );
			Selectable = true;
			Hittable = true;
			UserMoveable = true;
			Position( );
		}

		public void Position( )
		{
			if ( gadgetToResize != null )
			{
				// This reads the target's current LogicalBounds, so it must be called again after
				// the target moves or resizes to keep the handle in its bottom-right corner.
				RectangleF gadgetBounds = gadgetToResize.LogicalBounds;
				SizeF ourSize = this.Size;
				// This positioned at the Botom Right of the resizeable gadget
				PointF position = new PointF( gadgetBounds.Right - ourSize.Width, gadgetBounds.Bottom - ourSize.Height );
				Location = position;
			}
		}

		public override void Moved( UserMoveableEventArgs eventArgs )
		{
			if ( gadgetToResize != null )
			{
				// This size change must be propagated up to the model. That's the reason for this class, so the startLocation is the current state of the children
				// before this pass and the endLocation is the numbers coming from somewhere so we can calc the delta.
				SizeF deltaSize = new SizeF( eventArgs.EndLocation.X - eventArgs.StartLocation.X, eventArgs.EndLocation.Y - eventArgs.StartLocation.Y );
				// The size grows by exactly the drag delta: dragging by (0.5, -0.25) on a 2 x 1
				// target gives 2.5 x 0.75.
				SizeF gadgetSize = gadgetToResize.Size;
				gadgetSize.Width += deltaSize.Width;
				gadgetSize.Height += deltaSize.Height;
				gadgetToResize.Size = gadgetSize;
			}
		}

		public IGadget GadgetToResize
		{
			get {  return gadgetToResize;  }
		}



		/// <summary>
		/// Module level because constructors keep this around. Fire it up once per module load and give it to everyone
		/// </summary>
		protected static System.Drawing.Image resizeImage = GlobalResources.resize_gadget;
		protected IGadget gadgetToResize;
	}
}
