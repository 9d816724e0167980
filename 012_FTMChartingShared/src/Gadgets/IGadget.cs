using System;
using System.Drawing;
using FTM.Charting.Shared.Drawing;

namespace FTM.Charting.Shared.Gadgets
{
	/// <summary>
	/// A chart element: a rectangle in its parent's space that draws itself, holds child gadgets in
	/// its content space, can be hit, selected, moved, sized and asked to take actions.
	/// BaseGadget implements it.
	/// </summary>
	public interface IGadget : IDrawable, IBoundable, IOwnable, IDisposable
	{
		new RectangleF Bounds { get; set; }
		PointF Location { get; set; }
		SizeF Size { get; set; }
		RectangleF LogicalBounds { get; }
		RectangleF ContentBounds { get; }
		float OriginX { get; }
		float OriginY { get; }
		int ZOrder { get; set; }

		GadgetSack Gadgets { get; }
		GadgetSack SelectedGadgets { get; }
		ManagedObjectSack ManagedObjects { get; }
		IGraphicsGenerator GraphicsGenerator { get; set; }

		bool Selected { get; set; }
		bool Selectable { get; set; }
		bool Hittable { get; set; }
		bool UserMoveable { get; set; }
		bool UserSizeable { get; set; }
		IGadget ResizeGadget { get; }
		bool Disposed { get; }

		bool HitTest( PointF point );
		GadgetSack HitGadgets( PointF point );
		void HitGadgets( PointF point, GadgetSack gadgetSack );
		IGadget HitGadget( PointF point );
		bool HitResizeGadget( PointF point );
		PointF MapToMySpace( PointF point );

		bool ShouldHandleEvent( GadgetMessageEventArgs eventArgs );
		bool TakeAction( ActionEventArgs eventArgs );
		bool IsActionalble( Type actionType );
		void AcceptAction( Type actionType, bool takeAction );
		void Moved( UserMoveableEventArgs eventArgs );
		void Sized( UserSizeableEventArgs eventArgs );

		event GadgetBoundsDelegate GadgetBoundsEvent;
		event GadgetLocationDelegate GadgetLocationEvent;
		event GadgetSizeDelegate GadgetSizeEvent;
	}
}
