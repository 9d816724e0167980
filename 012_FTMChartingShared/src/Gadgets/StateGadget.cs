using System;
using System.Linq;
using System.Drawing;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Models;

namespace FTM.Charting.Shared.Gadgets
{
	/// <summary>
	/// Save this class for gidget level usage. The ChartModel is great for that class, you should not expand that class back down
	/// to the internals, this class exists for that instead!
	/// This class is to provide targets for bounds non-volatile copies of their master gadget. This is to protect the state of gadgets so that
	/// they can be _at_rest_ while changes are occuring to the live LogicalBounds.
	/// This came up specifically regarding a line as the master. Rather than tracking down each line class that derives aggregates or uses the bounds of
	/// a line as its own bounds, we can do this to allow the master line to change while this is unaffected. If an app wants to see the rest of the aps see the
	/// new bounds of the line then it needs to change this bounds to be the same as the new bounds. This could be dangerous if we don't pay attentio to it in the
	/// future. The backing with this is that the finship of manual actions (i.e. moving gadgets, resizing gadgets) and auto-layout of those same gadgets and others connected
	/// to them. The disadvantage is that if you mentally don't put this on the "don't take action on this pass" queue then you end up fighting with changes made to the model
	/// while drawing is occuring. That's dangerous - this came up in mouse down/mouse move combos.
	/// Related links could be made into effective links to other targets by shifting it form links that and sbr of current targets to an owned gadgetss sbr
	/// </summary>
	public class StateGadget : BaseGadget
	{
		/// <summary>
		/// Bounds and content bounds are captured once here, and masterGadget must not be null.
		/// Later changes to the master never reach these values.
		/// </summary>
		public StateGadget( IGadget masterGadget )
		{
			this.masterGadget = masterGadget;
			contentBounds = masterGadget.ContentBounds;
			bounds = masterGadget.Bounds;
		}

		/// <summary>
		/// Ctor for derived classes - mostly for serialization where only naked data matters and not an actual gadget
		/// </summary>
		protected StateGadget(  )
		{
			
		}

		public IGadget MasterGadget
		{
			get {  return masterGadget;  }
		}

		public override void GadgetLoaded( GadgetLoadedEventArgs eventArgs )
		{
			return;  // We are never loaded
		}

		// Interface methods:
		public override GadgetSack HitGadgets( System.Drawing.PointF point )
		{
			// Hit tests, drawing, selection state, ownership and actions all go to the live
			// master. They follow the master's current geometry, not the frozen Bounds this gadget
			// reports.
			return masterGadget.HitGadgets( point );
		}
		public override void HitGadgets( System.Drawing.PointF point, GadgetSack gadgetSack )
		{
			masterGadget.HitGadgets( point, gadgetSack );
		}
		public override IGadget HitGadget( System.Drawing.PointF point )
		{
			return masterGadget.HitGadget( point );
		}
		public override IGraphicsGenerator GraphicsGenerator
		{
			get { return masterGadget.GraphicsGenerator; }
			// Every setter and mutator in this class ignores its input, so through this API the
			// snapshot can only change by building a new StateGadget.
			set { return; }
		}
		public override GadgetSack Gadgets
		{
			get { return masterGadget.Gadgets; }
		}
		public override GadgetSack SelectedGadgets
		{
			get { return masterGadget.SelectedGadgets; }
		}
		public override void ClearGadgets( )
		{
			// A no-op, so a snapshot can never empty the master's children.
			return;
		}
		public override System.Drawing.RectangleF ContentBounds
		{
			get { return contentBounds; }
		}
		public override System.Drawing.PointF ContentLocation => contentBounds.Location;

		public override System.Drawing.SizeF ContentSize => contentBounds.Size;

		public override int ZOrder
		{
			get { return masterGadget.ZOrder; }
			set { return; }
		}
		public override void ConstrainPosition( System.Drawing.RectangleF area )
		{
			return;
		}
		public override bool ShouldHandleEvent( GadgetMessageEventArgs eventArgs )
		{
			return masterGadget.ShouldHandleEvent( eventArgs );
		}

		/// <summary>
		/// This is the most confusing part of this architecture, at least based on the one link this has reported back as a Metgt for a Link
		/// The idea is that there should be no linking or manipulation done to Elements in the calculation
		/// kernel, but rather linking, hit testing and elapsedTime managing can be extended to something that
		/// derives from an Element. When those things change, they should be handled by the kernel which will
		/// then cause a draw to be scheduled. When the draw actually happens, the elapsedTime calulations need to be handled then.
		/// NOTE: The rub is that the the drawing mechanism, when drawing begins, may find that things shift inbetween calculation time and draw time (because the UI was pumping messages or whatever)
		/// Are you prepared to live with that (because no re-layout of this child system will happen until a completely new kernel pass has been handled.
		/// Use case: A head node in a pedigree. What if the draw begins and then levels are added - there should not have been a draw when the levels were being added - if new things
		/// are added and children that would otherwise push the head higher to acommodate the new children, then we end up drawing when the system is out of whack.
		/// </summary>
		/// <param name="eventArgs"></param>
		public override void Draw( object sender, DrawableEventArgs eventArgs )
		{
			// Draws the master in its present state, so what appears can differ from the snapshot
			// Bounds.
			masterGadget.Draw( sender, eventArgs );
		}

		public override RectangleF GetBounds( )
		{
			return bounds;
		}

		public override System.Drawing.RectangleF Bounds
		{
			get
			{
				return bounds;
			}
			set
			{
				return;
			}
		}

		public override PointF Location
		{
			get
			{
				return bounds.Location;
			}
			set
			{
				return;
			}
		}

		public override float X
		{
			get
			{
				return bounds.X;
			}
			set
			{
				return;
			}
		}

		public override float Y
		{
			get
			{
				return bounds.Y;
			}
			set
			{
				return;
			}
		}

		public override SizeF Size
		{
			get
			{
				return bounds.Size;
			}
			set
			{
				return;
			}
		}

		public override float Width
		{
			get
			{
				return bounds.Width;
			}
			set
			{
				return;
			}
		}

		public override float Height
		{
			get
			{
				return bounds.Height;
			}
			set
			{
				return;
			}
		}

		public override bool Selected
		{
			get
			{
				return masterGadget.Selected;
			}
			set
			{
				return;
			}
		}

		public override bool Selectable
		{
			get
			{
				return masterGadget.Selectable;
			}
			set
			{
				return;
			}
		}

		public override void Select( )
		{
			return;
		}

		public override void Unselect()
		{
			return;
		}

		public override void AddOwner( object owner )
		{
			// Ownership changes are ignored, while IsOwnedBy and GetOwner still answer from the
			// master.
			return;
		}

		public override void RemoveOwner( object owner )
		{
			return;
		}

		public override bool IsOwnedBy( object owner )
		{
			return masterGadget.IsOwnedBy( owner );
		}

		public override object GetOwner( )
		{
			return masterGadget.GetOwner( );
		}

		public override bool HitTest( System.Drawing.PointF point )
		{
			return masterGadget.HitTest( point );
		}

		public override bool Hittable
		{
			get
			{
				return masterGadget.Hittable;
			}
			set
			{
				return;
			}
		}

		public override bool TakeAction( ActionEventArgs eventArgs )
		{
			return masterGadget.TakeAction( eventArgs );
		}

		public override void AddActionListener( ActionListener actionListener )
		{
			return;
		}

		public override void RemoveActionListner(  ActionListener actionListener )
		{
			return;
		}

		public override bool IsActionalble( System.Type actionType )
		{
			return masterGadget.IsActionalble(actionType);
		}

		public override void AcceptAction( System.Type actionType, bool takeAction )
		{
			masterGadget.AcceptAction( actionType, takeAction );
		}

		public override bool UserMoveable
		{
			get
			{
				return masterGadget.UserMoveable;
			}
			set
			{
				return;
			}
		}

		/// <summary>
		/// Stays null when built by the protected constructor, and every member that delegates to
		/// the master then throws NullReferenceException.
		/// </summary>
		protected readonly IGadget masterGadget;
		/// <summary>
		/// Like bounds, this is fixed at construction.
		/// </summary>
		protected readonly RectangleF contentBounds;
	}
}
