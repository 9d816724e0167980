using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Drawing;

namespace FTM.Charting.Shared.Gadgets
{
	/// <summary>
	/// Base of every chart gadget.
	/// Spaces: Bounds is in the parent's content space; the gadget's own space puts Origin at the
	/// top-left of its bounds (LogicalBounds); children live in the content space (here the own
	/// space; ViewRect puts them in a ContentGadget inside its margins).
	/// Drawing: Draw runs SetupClip (clip to Bounds), SetupDrawing (move the renderer into the own
	/// space), DrawBackground, the background drawer, DrawMidground, the drawer, the children by
	/// ZOrder, DrawForeground, the foreground drawer, the selection frame, then the teardowns in
	/// reverse. Each setup/teardown step can be replaced by a delegate (SetClipSetup ...).
	/// </summary>
	public class BaseGadget : IGadget
	{
		#region Construction

		public BaseGadget()
		{
			gadgets = new GadgetSack( this );
			managedObjects = new ManagedObjectSack( this );
		}

		public BaseGadget( PointF origin ) : this()
		{
			Origin = origin;
		}

		/// <summary>
		/// Copies the geometry and the flags; children, owners and listeners are not copied.
		/// </summary>
		public BaseGadget( BaseGadget src ) : this()
		{
			bounds = src.bounds;
			origin = src.origin;
			zOrder = src.zOrder;
			selectable = src.selectable;
			hittable = src.hittable;
			userMoveable = src.userMoveable;
			userSizeable = src.userSizeable;
			graphicsGenerator = src.graphicsGenerator;
		}

		#endregion

		#region Geometry

		public virtual RectangleF GetBounds()
		{
			return Bounds;
		}

		/// <summary>
		/// Setting it raises the bounds event, and the location and size events for what changed.
		/// </summary>
		public virtual RectangleF Bounds
		{
			get { return bounds; }
			set
			{
				RectangleF old = bounds;
				bounds = value;
				GadgetBoundsEvent?.Invoke( this, new GadgetBoundsEventArgs( bounds ) );
				if( old.Location != bounds.Location )
				{
					GadgetLocationEvent?.Invoke( this, new GadgetLocationEventArgs( bounds.Location ) );
				}
				if( old.Size != bounds.Size )
				{
					GadgetSizeEvent?.Invoke( this, new GadgetSizeEventArgs( bounds.Size ) );
				}
				AdjustContentGadget();
			}
		}

		public virtual PointF Location
		{
			get { return bounds.Location; }
			set { Bounds = new RectangleF( value, bounds.Size ); }
		}

		public virtual float X
		{
			get { return bounds.X; }
			set { Bounds = new RectangleF( value, bounds.Y, bounds.Width, bounds.Height ); }
		}

		public virtual float Y
		{
			get { return bounds.Y; }
			set { Bounds = new RectangleF( bounds.X, value, bounds.Width, bounds.Height ); }
		}

		public virtual SizeF Size
		{
			get { return bounds.Size; }
			set { Bounds = new RectangleF( bounds.Location, value ); }
		}

		public virtual float Width
		{
			get { return bounds.Width; }
			set { Bounds = new RectangleF( bounds.X, bounds.Y, value, bounds.Height ); }
		}

		public virtual float Height
		{
			get { return bounds.Height; }
			set { Bounds = new RectangleF( bounds.X, bounds.Y, bounds.Width, value ); }
		}

		/// <summary>
		/// The own-space point shown at the top-left of the bounds (scrolling moves it). A view's
		/// content gadget shares it.
		/// </summary>
		public virtual PointF Origin
		{
			get { return origin; }
			set
			{
				origin = value;
				BaseGadget content = ContentGadget;
				if( content != null && content != this )
				{
					content.Origin = value;
				}
				AdjustContentGadget();
			}
		}

		public float OriginX
		{
			get { return origin.X; }
		}

		public float OriginY
		{
			get { return origin.Y; }
		}

		/// <summary>
		/// The bounds in the gadget's own space.
		/// </summary>
		public virtual RectangleF LogicalBounds
		{
			get { return new RectangleF( origin, bounds.Size ); }
		}

		public virtual BaseGadget ContentGadget
		{
			get { return this; }
		}

		public virtual RectangleF ContentBounds
		{
			get { return LogicalBounds; }
		}

		public virtual PointF ContentLocation
		{
			get { return ContentBounds.Location; }
		}

		public virtual SizeF ContentSize
		{
			get { return ContentBounds.Size; }
		}

		public virtual RectangleF ContentLogicalBounds
		{
			get { return LogicalBounds; }
		}

		/// <summary>
		/// Fits the content to the gadget after a change of bounds; a plain gadget is its own
		/// content, so there is nothing to fit.
		/// </summary>
		protected virtual void AdjustContentGadget()
		{
			contentGadgetAdjust?.Invoke();
		}

		public void SetContentAdjust( ContentGadgetAdjust adjust )
		{
			contentGadgetAdjust = adjust;
		}

		/// <summary>
		/// Moves the gadget (keeping its size) so its bounds lie inside area; a gadget larger than
		/// the area keeps its left/top edge on the area's.
		/// </summary>
		public virtual void ConstrainPosition( RectangleF area )
		{
			RectangleF r = Bounds;
			r.X = Math.Max( area.Left, Math.Min( r.X, area.Right - r.Width ) );
			r.Y = Math.Max( area.Top, Math.Min( r.Y, area.Bottom - r.Height ) );
			Location = r.Location;
		}

		#endregion

		#region Mapping between spaces

		/// <summary>
		/// Parent space to own space.
		/// </summary>
		public virtual PointF MapToMySpace( PointF pointInParentSpace )
		{
			return new PointF( pointInParentSpace.X - bounds.X + origin.X, pointInParentSpace.Y - bounds.Y + origin.Y );
		}

		public virtual RectangleF MapToMySpace( RectangleF rectInParentSpace )
		{
			return new RectangleF( MapToMySpace( rectInParentSpace.Location ), rectInParentSpace.Size );
		}

		/// <summary>
		/// Own space to parent space.
		/// </summary>
		public virtual PointF MapToParentSpace( PointF pointInMySpace )
		{
			return new PointF( pointInMySpace.X - origin.X + bounds.X, pointInMySpace.Y - origin.Y + bounds.Y );
		}

		public virtual RectangleF MapToParentSpace( RectangleF rectInMySpace )
		{
			return new RectangleF( MapToParentSpace( rectInMySpace.Location ), rectInMySpace.Size );
		}

		public virtual LineF MapToParentSpace( LineF lineInMySpace )
		{
			return new LineF( MapToParentSpace( lineInMySpace.A ), MapToParentSpace( lineInMySpace.B ) );
		}

		public virtual PointF MapMySpaceToMyContentSpace( PointF pointInMySpace )
		{
			return pointInMySpace;
		}

		public virtual LineF MapMySpaceToMyContentSpace( LineF lineInMySpace )
		{
			return lineInMySpace;
		}

		public virtual RectangleF MapMySpaceToMyContentSpace( RectangleF rectInMySpace )
		{
			return rectInMySpace;
		}

		public virtual PointF MapMyContentSpaceToMySpace( PointF pointInMyContentSpace )
		{
			return pointInMyContentSpace;
		}

		public virtual LineF MapMyContentSpaceToMySpace( LineF lineInMyContentSpace )
		{
			return lineInMyContentSpace;
		}

		public virtual RectangleF MapMyContentSpaceToMySpace( RectangleF rectInMyContentSpace )
		{
			return rectInMyContentSpace;
		}

		/// <summary>
		/// Content space to own space as a matrix; a plain gadget's content space is its own.
		/// </summary>
		public virtual Matrix Transform()
		{
			return new Matrix();
		}

		#endregion

		#region Children and managed objects

		public virtual GadgetSack Gadgets
		{
			get
			{
				BaseGadget content = ContentGadget;
				return content == null || content == this ? gadgets : content.Gadgets;
			}
		}

		public virtual ManagedObjectSack ManagedObjects
		{
			get { return managedObjects; }
		}

		public virtual void AddContentGadget( IGadget gadget )
		{
			Gadgets.Add( gadget );
		}

		public virtual void RemoveContentGadget( IGadget gadget )
		{
			Gadgets.Remove( gadget );
		}

		public virtual void AddContentManagedObject( IDisposable disposable )
		{
			managedObjects.Add( disposable );
		}

		public virtual void RemoveContentManagedObject( IDisposable disposable )
		{
			managedObjects.Remove( disposable );
		}

		/// <summary>
		/// Lets go of the children without disposing them.
		/// </summary>
		public virtual void ClearGadgets()
		{
			Gadgets.Clear();
		}

		/// <summary>
		/// This gadget if selected, then every selected gadget below it, each once.
		/// </summary>
		public virtual GadgetSack SelectedGadgets
		{
			get
			{
				GadgetSack selected = new GadgetSack( this );
				if( Selected )
				{
					selected.Add( this );
				}
				GadgetSack children = Gadgets;
				for( int i = 0; i < children.Count; i++ )
				{
					using( GadgetSack childSelected = children.GetGadget( i ).SelectedGadgets )
					{
						for( int j = 0; j < childSelected.Count; j++ )
						{
							IGadget g = childSelected.GetGadget( j );
							if( !selected.Contains( g ) )
							{
								selected.Add( g );
							}
						}
					}
				}
				return selected;
			}
		}

		public virtual IGraphicsGenerator GraphicsGenerator
		{
			get { return graphicsGenerator; }
			set { graphicsGenerator = value; }
		}

		public virtual int ZOrder
		{
			get { return zOrder; }
			set { zOrder = value; }
		}

		#endregion

		#region Ownership

		/// <summary>
		/// The pages this gadget is shown on.
		/// </summary>
		public virtual void AddPageUser( Page page )
		{
			if( !pageUsers.Contains( page ) )
			{
				pageUsers.Add( page );
			}
		}

		public virtual List<Page> GetPageUsers()
		{
			return pageUsers;
		}

		/// <summary>
		/// Re-sorts the children of the gadgets that own this one after its z-order changed.
		/// </summary>
		protected virtual void SortUsersGadgets()
		{
			foreach( object owner in owners )
			{
				( owner as BaseGadget )?.Gadgets.SortGadgetsByZOrder();
			}
		}

		public virtual void AddOwner( object owner )
		{
			if( !owners.Contains( owner ) )
			{
				owners.Add( owner );
			}
		}

		public virtual void RemoveOwner( object owner )
		{
			owners.Remove( owner );
		}

		public virtual bool IsOwnedBy( object owner )
		{
			return owners.Contains( owner );
		}

		/// <summary>
		/// The first owner still holding the gadget, or null.
		/// </summary>
		public virtual object GetOwner()
		{
			return owners.Count > 0 ? owners[0] : null;
		}

		#endregion

		#region Hit testing and selection

		/// <summary>
		/// Whether the point (parent space) lies in the bounds.
		/// </summary>
		public virtual bool HitTest( PointF point )
		{
			return bounds.Contains( point );
		}

		public virtual GadgetSack HitGadgets( PointF point )
		{
			GadgetSack hit = new GadgetSack( this );
			HitGadgets( point, hit );
			return hit;
		}

		/// <summary>
		/// Adds this gadget if the point (parent space) hits it, then the children hit at the same
		/// place, lower ZOrder first, so the last one added is the topmost.
		/// </summary>
		public virtual void HitGadgets( PointF point, GadgetSack gadgetSack )
		{
			if( HitTest( point ) )
			{
				gadgetSack.Add( this );
			}
			PointF inContent = MapMySpaceToMyContentSpace( MapToMySpace( point ) );
			List<IGadget> children = Gadgets.ToList();
			children.Sort( ( a, b ) => a.ZOrder.CompareTo( b.ZOrder ) );
			foreach( IGadget child in children )
			{
				child.HitGadgets( inContent, gadgetSack );
			}
		}

		/// <summary>
		/// The topmost hittable gadget at the point, or null.
		/// </summary>
		public virtual IGadget HitGadget( PointF point )
		{
			using( GadgetSack hit = HitGadgets( point ) )
			{
				for( int i = hit.Count - 1; i >= 0; i-- )
				{
					if( hit.GetGadget( i ).Hittable )
					{
						return hit.GetGadget( i );
					}
				}
			}
			return null;
		}

		public virtual bool Hittable
		{
			get { return hittable; }
			set { hittable = value; }
		}

		public virtual bool Selected
		{
			get { return selected; }
			set { selected = value && Selectable; }
		}

		public virtual bool Selectable
		{
			get { return selectable; }
			set
			{
				selectable = value;
				if( !selectable )
				{
					selected = false;
				}
			}
		}

		public virtual void Select()
		{
			Selected = true;
		}

		public virtual void Unselect()
		{
			Selected = false;
		}

		public virtual bool UserMoveable
		{
			get { return userMoveable; }
			set { userMoveable = value; }
		}

		public virtual bool UserSizeable
		{
			get { return userSizeable; }
			set { userSizeable = value; }
		}

		/// <summary>
		/// The handle the user drags to size the gadget, at its bottom right corner (none unless
		/// the gadget is user-sizeable).
		/// </summary>
		public virtual IGadget ResizeGadget
		{
			get
			{
				if( !userSizeable )
				{
					return null;
				}
				if( resizeGadget == null )
				{
					resizeGadget = new FTM.Charting.Shared.Gadgets.ResizeGadget( this );
				}
				resizeGadget.Position();
				return resizeGadget;
			}
		}

		/// <summary>
		/// Whether the point (in the gadget's own space) is on its resize handle.
		/// </summary>
		public virtual bool HitResizeGadget( PointF point )
		{
			IGadget handle = ResizeGadget;
			return handle != null && handle.Bounds.Contains( point );
		}

		/// <summary>
		/// Whether the gadget has been disposed.
		/// </summary>
		public virtual bool Disposed
		{
			get { return disposed; }
		}

		/// <summary>
		/// The user dragged the gadget: it takes the end location.
		/// </summary>
		public virtual void Moved( UserMoveableEventArgs eventArgs )
		{
			if( UserMoveable )
			{
				Location = eventArgs.EndLocation;
			}
		}

		/// <summary>
		/// The user resized the gadget: it takes the end size.
		/// </summary>
		public virtual void Sized( UserSizeableEventArgs eventArgs )
		{
			if( UserSizeable )
			{
				Size = eventArgs.EndSize;
			}
		}

		#endregion

		#region Actions and messages

		/// <summary>
		/// Lets the gadget take (true) or refuse (false) actions of the given ActionEventArgs type.
		/// </summary>
		public virtual void AcceptAction( Type actionType, bool takeAction )
		{
			if( takeAction )
			{
				acceptedActions.Add( actionType );
			}
			else
			{
				acceptedActions.Remove( actionType );
			}
		}

		/// <summary>
		/// Whether actions of this type (or of a type derived from an accepted one) are taken.
		/// </summary>
		public virtual bool IsActionalble( Type actionType )
		{
			foreach( Type accepted in acceptedActions )
			{
				if( accepted.IsAssignableFrom( actionType ) )
				{
					return true;
				}
			}
			return false;
		}

		public virtual void AddActionListener( ActionListener actionListener )
		{
			actionListeners.Add( actionListener );
		}

		public virtual void RemoveActionListner( ActionListener actionListener )
		{
			actionListeners.Remove( actionListener );
		}

		/// <summary>
		/// If the action is accepted, the gadget's listeners and the action's own listener are told
		/// of it; returns whether it was taken.
		/// </summary>
		public virtual bool TakeAction( ActionEventArgs eventArgs )
		{
			if( !IsActionalble( eventArgs.GetType() ) )
			{
				return false;
			}
			foreach( ActionListener listener in actionListeners.ToArray() )
			{
				listener( this, eventArgs );
			}
			eventArgs.Notify( this, eventArgs );
			return true;
		}

		public virtual bool TakeAction( SingleClickActionEventArgs eventArgs )
		{
			return TakeAction( (ActionEventArgs)eventArgs );
		}

		public virtual bool TakeAction( DoubleClickActionEventArgs eventArgs )
		{
			return TakeAction( (ActionEventArgs)eventArgs );
		}

		public virtual bool TakeAction( MouseHoverActionEventArgs eventArgs )
		{
			return TakeAction( (ActionEventArgs)eventArgs );
		}

		/// <summary>
		/// True the first time this gadget sees a message instance, false when the same message
		/// reaches it again.
		/// </summary>
		public virtual bool ShouldHandleEvent( GadgetMessageEventArgs eventArgs )
		{
			if( eventArgs.EventId == lastHandledEventId )
			{
				return false;
			}
			lastHandledEventId = eventArgs.EventId;
			return true;
		}

		/// <summary>
		/// Takes the graphics generator the message carries and passes the message to the children.
		/// </summary>
		public virtual void GadgetLoaded( GadgetLoadedEventArgs eventArgs )
		{
			if( ShouldHandleEvent( eventArgs ) )
			{
				IGraphicsGenerator generator = eventArgs[EventArgConstants.GRAPHICSGENERATOR] as IGraphicsGenerator;
				if( generator != null )
				{
					GraphicsGenerator = generator;
				}
				foreach( IGadget child in Gadgets.ToList() )
				{
					( child as BaseGadget )?.GadgetLoaded( eventArgs );
				}
			}
		}

		public event GadgetBoundsDelegate GadgetBoundsEvent;
		public event GadgetLocationDelegate GadgetLocationEvent;
		public event GadgetSizeDelegate GadgetSizeEvent;

		#endregion

		#region Drawing

		public void SetDrawer( Drawer drawer )
		{
			this.drawer = drawer;
		}

		public void SetDrawingSetup( DrawingSetup setup )
		{
			drawingSetup = setup;
		}

		public void SetDrawingTeardown( DrawingTeardown teardown )
		{
			drawingTeardown = teardown;
		}

		public void SetClipSetup( ClipSetup setup )
		{
			clipSetup = setup;
		}

		public void SetClipTeardown( ClipTeardown teardown )
		{
			clipTeardown = teardown;
		}

		/// <summary>
		/// Clip handlers that leave the clip alone (SetClipSetup(NullSetupClip) turns clipping off).
		/// </summary>
		public void NullSetupClip( DrawableEventArgs eventArgs )
		{
		}

		public void NullTeardownClip( DrawableEventArgs eventArgs )
		{
		}

		/// <summary>
		/// The clip pushed by PrepareClip, undone by RestoreClip.
		/// </summary>
		public IDisposable OldClip { get; set; }

		/// <summary>
		/// Drawn when the renderer's clip (parent space) is empty or meets the bounds.
		/// </summary>
		public virtual bool ShouldDraw( object sender, DrawableEventArgs eventArgs )
		{
			RectangleF clip = eventArgs.Graphics.GetClipBounds();
			return clip.IsEmpty || clip.IntersectsWith( Bounds );
		}

		public virtual void Draw( object sender, DrawableEventArgs eventArgs )
		{
			if( ShouldDraw( sender, eventArgs ) )
			{
				SetupDrawing( eventArgs );
				DrawBackground( sender, eventArgs );
				backgroundDrawer?.Invoke( sender, eventArgs );
				DrawMidground( sender, eventArgs );
				drawer?.Invoke( sender, eventArgs );
				List<IGadget> children = gadgets.ToList();
				children.Sort( ( a, b ) => a.ZOrder.CompareTo( b.ZOrder ) );
				foreach( IGadget child in children )
				{
					child.Draw( sender, eventArgs );
				}
				DrawForeground( sender, eventArgs );
				foregroundDrawer?.Invoke( sender, eventArgs );
				if( Selected )
				{
					DrawSelectionRectangle( sender, eventArgs );
				}
				TeardownDrawing( eventArgs );
			}
		}

		/// <summary>
		/// Clips to the gadget, then moves the renderer into the gadget's own space.
		/// </summary>
		public virtual void SetupDrawing( DrawableEventArgs eventArgs )
		{
			SetupClip( eventArgs );
			if( drawingSetup != null )
			{
				drawingSetup( eventArgs );
			}
			else
			{
				PrepareDrawing( eventArgs );
			}
		}

		public virtual void TeardownDrawing( DrawableEventArgs eventArgs )
		{
			if( drawingTeardown != null )
			{
				drawingTeardown( eventArgs );
			}
			else
			{
				RestoreDrawing( eventArgs );
			}
			TeardownClip( eventArgs );
		}

		/// <summary>
		/// Moves the renderer from the parent's space into this gadget's own space.
		/// </summary>
		public virtual void PrepareDrawing( DrawableEventArgs eventArgs )
		{
			IChartRenderer graphics = eventArgs.Graphics;
			Matrix current = graphics.Transform;
			savedTransforms.Push( current.Clone() );
			current.Translate( bounds.X - origin.X, bounds.Y - origin.Y );
			graphics.Transform = current;
		}

		public virtual void RestoreDrawing( DrawableEventArgs eventArgs )
		{
			if( savedTransforms.Count > 0 )
			{
				eventArgs.Graphics.Transform = savedTransforms.Pop();
			}
		}

		public virtual void SetupClip( DrawableEventArgs eventArgs )
		{
			if( clipSetup != null )
			{
				clipSetup( eventArgs );
			}
			else
			{
				PrepareClip( eventArgs );
			}
		}

		public virtual void TeardownClip( DrawableEventArgs eventArgs )
		{
			if( clipTeardown != null )
			{
				clipTeardown( eventArgs );
			}
			else
			{
				RestoreClip( eventArgs );
			}
		}

		public virtual void PrepareClip( DrawableEventArgs eventArgs )
		{
			OldClip = eventArgs.Graphics.PushClip( Bounds );
		}

		public virtual void RestoreClip( DrawableEventArgs eventArgs )
		{
			OldClip?.Dispose();
			OldClip = null;
		}

		public virtual void DrawBackground( object sender, DrawableEventArgs eventArgs )
		{
		}

		public virtual void DrawMidground( object sender, DrawableEventArgs eventArgs )
		{
		}

		public virtual void DrawForeground( object sender, DrawableEventArgs eventArgs )
		{
		}

		/// <summary>
		/// A one-pixel dashed frame just inside the bounds (own space).
		/// </summary>
		public virtual void DrawSelectionRectangle( object sender, DrawableEventArgs eventArgs )
		{
			DrawSelectionRectangle( eventArgs.Graphics, LogicalBounds );
		}

		public virtual void DrawSelectionRectangle( IChartRenderer graphics, RectangleF rect )
		{
			using( Pen pen = new Pen( Color.Blue, 0 ) { DashStyle = DashStyle.Dash } )
			{
				graphics.DrawRectangle( pen, null, rect );
			}
		}

		/// <summary>
		/// The sizing handle: a small square on the bottom-right corner, ResizeHandleSize device
		/// pixels wide.
		/// </summary>
		protected virtual void DrawResizeGadget( object sender, DrawableEventArgs eventArgs )
		{
			SizeF pixel = eventArgs.Graphics.PointSize;
			RectangleF logical = LogicalBounds;
			SizeF handle = new SizeF( pixel.Width * ResizeHandleSize, pixel.Height * ResizeHandleSize );
			RectangleF handleRect = new RectangleF( logical.Right - handle.Width, logical.Bottom - handle.Height, handle.Width, handle.Height );
			eventArgs.Graphics.DrawRectangle( Pens.Black, Brushes.White, handleRect );
		}

		/// <summary>
		/// The handle is drawn on each pass only while selected, so there is nothing left to take down.
		/// </summary>
		protected virtual void HideResizeGadget()
		{
		}

		#endregion

		public virtual void Dispose()
		{
			disposed = true;
			if( resizeGadget != null )
			{
				resizeGadget.Dispose();
				resizeGadget = null;
			}
			ClearGadgets();
			managedObjects.Dispose();
			owners.Clear();
			actionListeners.Clear();
			GadgetBoundsEvent = null;
			GadgetLocationEvent = null;
			GadgetSizeEvent = null;
		}

		#region Fields

		protected const float ResizeHandleSize = 6.0f;

		protected RectangleF bounds;
		protected PointF origin;
		protected int zOrder;
		protected bool selected;
		protected bool selectable = true;
		protected bool hittable = true;
		protected bool userMoveable;
		protected bool userSizeable;
		protected FTM.Charting.Shared.Gadgets.ResizeGadget resizeGadget;
		protected bool disposed;
		protected IGraphicsGenerator graphicsGenerator;

		protected Drawer drawer;
		protected Drawer backgroundDrawer;
		protected Drawer foregroundDrawer;
		protected ContentGadgetAdjust contentGadgetAdjust;
		protected DrawingSetup drawingSetup;
		protected DrawingTeardown drawingTeardown;
		protected ClipSetup clipSetup;
		protected ClipTeardown clipTeardown;

		private readonly GadgetSack gadgets;
		private readonly ManagedObjectSack managedObjects;
		private readonly List<object> owners = new List<object>();
		private readonly List<Page> pageUsers = new List<Page>();
		/// <summary>
		/// The area a gadget is kept inside (the union of its pages' middle views, ImageGadget).
		/// </summary>
		protected RectangleF constrainedArea = RectangleF.Empty;
		private readonly List<ActionListener> actionListeners = new List<ActionListener>();
		private readonly HashSet<Type> acceptedActions = new HashSet<Type>();
		private readonly Stack<Matrix> savedTransforms = new Stack<Matrix>();
		private long lastHandledEventId = -1;

		#endregion
	}

	/// <summary>
	/// The inner area of a view that holds the view's child gadgets; its origin is the view's.
	/// </summary>
	public class ContentGadget : BaseGadget
	{
		public ContentGadget()
		{
			selectable = false;
			hittable = false;
		}

		/// <summary>
		/// Takes the other content's bounds and origin (the children stay where they are).
		/// </summary>
		public void Set( ContentGadget src )
		{
			bounds = src.bounds;
			origin = src.origin;
		}
	}
}
