using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Drawing;

namespace FTM.Charting.Shared.Gadgets
{
	/// <summary>
	/// Every drawable widget has its origin at (0, 0) in its own internal coordinate space.
	/// When a widget is placed as a component of another, then its origin is translated
	/// into the used space of the parent.  This also causes all of its dimensions, positions
	/// and points are translated into the parent's space.  But because the implementation
	/// of this component is behind a ViewRect sub-object, there are no concepts of space
	/// within this class.  It's all a BaseGadget's job as the bottom of the Gadget branch.
	/// One spot that we do interact with space, is the margining for the ContentRect has
	/// to happen at the ViewRect level. This also includes the mapping of user space positions
	/// to ContentBounds for inter-ViewRect connecting lines between its children
	/// </summary>
	public class ViewRect : BaseGadget
	{
		public ViewRect()
		{
			zOrder = 0;
		}

		public ViewRect( RectangleF bounds, PointF origin ) : base( origin )
		{
			this.Bounds = bounds;
		}

		/// <summary>
		/// This implementation avoids any reflection based copying. Rather, it simply copies the attributes to each other.
		/// This is acceptable because these attributes are (for the most part) structs with value semantics. It doesn't have
		/// to go fast so don't belabor the perf issue. The nice thing is that this is explicit.
		/// </summary>
		/// <param name="src"></param>
		public ViewRect( ViewRect src ) : base( src )
		{
			origin = src.origin;
			// Only the attributes are members of this class - this class doesn't make any ViewRects, that's the job of derived classes.
			margins = src.margins;
			contentGadget.Set( src.contentGadget );

		}

		public virtual MarginsF Margins
		{
			get
			{
				return margins;
			}
			set
			{
				margins = value;
				AdjustContentGadget( );
			}
		}

		/// <summary>
		/// By default the base class uses margins, which may or may not be 0. There is a virtual method here that defaults to the same thing.
		/// But if users of this class set a contentGadgetAdjust then it will call that. Otherwise, it will call the virtual method which can be
		/// overridden for this class. The override should not be a smart method that decides how to calc the ConenntBounds and the default Margins
		/// implemetnation, but rather as separate overriden methods that can be wired in here. Then the application and this class can decide
		/// on a per model basis how things should be adjusted. An example is to make headers and left bars absolute to we top and left for those.
		/// </summary>
		protected override void AdjustContentGadget()
		{
			// A delegate in contentGadgetAdjust replaces ContentGadgetAdjustment entirely, so the
			// default margin step does not also run.
			if (contentGadgetAdjust != null)
			{
				contentGadgetAdjust();
			}
			else
			{
				ContentGadgetAdjustment();
			}
		}

		public virtual void ContentGadgetAdjustment( )
		{
			// We are not setting the origin of this, this is the wrong location for this, since the user of this probably doesn't want to see the margins in the content rectangle
			// for linking to other items, so set/adjust the origin on every access via ContentGadgetLocation
			RectangleF newContentBounds = MarginedBounds;
			contentGadget.Bounds = newContentBounds;
		}

		public RectangleF MarginedBounds
		{
			get
			{
				// Built from LogicalBounds, not Bounds.
				return CalculateContentBoundsFromBounds( LogicalBounds );
			}
		}

		/// <summary>
		/// This bumps outward.
		/// </summary>
		/// <param name="boundsRect"></param>
		/// <returns></returns>
		public virtual RectangleF CalculateBoundsFromContentBounds( RectangleF boundsRect )
		{
			RectangleF newBoundsRect = boundsRect;
			newBoundsRect.X -= margins.Left;
			newBoundsRect.Y -= margins.Top;
			newBoundsRect.Width += margins.Right + margins.Left;
			newBoundsRect.Height += margins.Top + margins.Bottom;

			return newBoundsRect;
		}

		/// <summary>
		/// This bumps inward.
		/// </summary>
		/// <param name="boundsRect"></param>
		/// <returns></returns>
		public virtual RectangleF CalculateContentBoundsFromBounds( RectangleF boundsRect )
		{
			// Example: bounds (0, 0, 2, 1) with margins left 0.1, top 0.1, right 0.2 and bottom
			// 0.3 give content (0.1, 0.1, 1.7, 0.6). CalculateBoundsFromContentBounds turns that
			// back into (0, 0, 2, 1).
			RectangleF newBoundsRect = boundsRect;
			newBoundsRect.X += margins.Left;
			newBoundsRect.Y += margins.Top;
			newBoundsRect.Width -= margins.Right + margins.Left;
			newBoundsRect.Height -= margins.Bottom + margins.Top;
			// I'm not sure this should always happen, as this is a property of this ClaRect, which needs to know about overflow for other reasons (like packing objects into itself)
			// So it's not just a trick for hitRofect detection so that users don't get overzealous about picking this object.
			if( newBoundsRect.Width < 0 )
			{
				// The size is clamped at zero when the margins exceed the box, so for such a box
				// the inverse calculation does not restore the original bounds.
				newBoundsRect.Width = 0;
			}
			if( newBoundsRect.Height < 0 )
			{
				newBoundsRect.Height = 0;
			}
			return newBoundsRect;
		}

		public override BaseGadget ContentGadget
		{
			get { return contentGadget;  }
		}

		public override RectangleF ContentBounds
		{
			get
			{
				// Each read recomputes and stores the content bounds, so the value is current
				// after margin or size changes. ContentLocation and ContentSize read the stored
				// value without recomputing.
				AdjustContentGadget( );
				return contentGadget.Bounds;
			}
		}

		public override PointF ContentLocation
		{
			get { return contentGadget.Location;  }
		}

		public override SizeF ContentSize
		{
			get { return contentGadget.Size;  }
		}

		/// <summary>
		/// NOTE: It's important to note that this geometry is in the space of the parent, _not_ in this class'es space.
		/// Only set at construction - ViewRects should be static in size for simpler conventions in gadget layout
		/// and for drawing purposes.
		/// </summary>
		public override RectangleF Bounds
		{
			get
			{
				return bounds;
			}
			set
			{
				// The base is updated first because the content recalculation reads the new
				// LogicalBounds.
				base.Bounds = value;
				AdjustContentGadget( );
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
				PointF deltaPosition = new PointF( value.X - base.Location.X, value.Y - base.Location.Y );
				// Location, X and Y changes do not recompute the content gadget; only bounds, size
				// and margin changes do.
				base.Location = value;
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
				PointF deltaPosition = new PointF( value - base.X, 0 );
				base.X = value;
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
				PointF deltaPosition = new PointF( 0, value - base.Y );
				base.Y = value;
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
				// We need our contentBounds to resize since we have new size here and there is a margin in it
				base.Size = value;
				AdjustContentGadget( );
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
				// We need our contentBounds to resize since we have new size here and there is a margin in it
				base.Height = value;
				AdjustContentGadget( );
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
				// We need our contentBounds to resize since we have new size here and there is a margin in it
				base.Width = value;
				AdjustContentGadget( );
			}
		}

		// Geometry functions

		/// <summary>
		/// This just adjusts origin to account for margins
		/// </summary>
		public override RectangleF ContentLogicalBounds
		{
			get
			{
				// Make a copy since we are going to overwrite its origin attributes in here but not modify itself.
				RectangleF contentRect = contentGadget.Bounds;
				// Keeps the content size but moves it to this gadget's origin, so content-relative
				// drawing starts at the origin rather than at the margined offset.
				contentRect.X = origin.X;
				contentRect.Y = origin.Y;

				return contentRect;	// Return the copy to avoid further messing with the internal value
			}
		}

		public override System.Drawing.PointF MapMySpaceToMyContentSpace( System.Drawing.PointF pointInMySpace )
		{
			// This is a pure translation. With the content gadget at (0.1, 0.2) and origin (0, 0),
			// the point (0.5, 0.5) maps to (0.4, 0.3). MapMyContentSpaceToMySpace adds the same
			// offset back.
			return new System.Drawing.PointF( pointInMySpace.X - contentGadget.X + contentGadget.OriginX, pointInMySpace.Y - contentGadget.Y + contentGadget.OriginY );
		}

		public override LineF MapMySpaceToMyContentSpace( LineF lineInMySpace )
		{
			LineF mappedLine = new LineF( );
			mappedLine.A = MapMySpaceToMyContentSpace( lineInMySpace.A );
			mappedLine.B = MapMySpaceToMyContentSpace( lineInMySpace.B );
			return mappedLine;
		}
		public override RectangleF MapMySpaceToMyContentSpace( RectangleF rectInMySpace )
		{
			PointF mappedOrigin = rectInMySpace.Location;
			mappedOrigin = MapMySpaceToMyContentSpace( mappedOrigin );
			// Only the location moves; the size is unchanged by a translation.
			return new RectangleF( mappedOrigin, rectInMySpace.Size );
		}
		public override PointF MapMyContentSpaceToMySpace( PointF pointInMyContentSpace )
		{
			return new PointF( pointInMyContentSpace.X + contentGadget.X - contentGadget.OriginX, pointInMyContentSpace.Y + contentGadget.Y - contentGadget.OriginY );
		}

		public override LineF MapMyContentSpaceToMySpace( LineF lineInMyContentSpace )
		{
			LineF mappedline = new LineF( );
			mappedline.A = MapMyContentSpaceToMySpace( lineInMyContentSpace.A );
			mappedline.B = MapMyContentSpaceToMySpace( lineInMyContentSpace.B );
			return mappedline;
		}
		public override RectangleF MapMyContentSpaceToMySpace( RectangleF rectInMyContentSpace )
		{
			PointF mappedOrigin = rectInMyContentSpace.Location;
			mappedOrigin = MapMyContentSpaceToMySpace( mappedOrigin );
			return new RectangleF( mappedOrigin, rectInMyContentSpace.Size );
		}

		/// <summary>
		/// This is used for transforming Links during their draw() - it's the transform that must be
		/// applied to anything that is drawn with a ViewRect (i.e. Child gadgets)
		/// There is confusion over the meaning of this but think about it this way: No matter what
		/// your bounds are and whether they are multiline textbounds or have your gadgets in a repacked
		/// location - anything that should be drawn with respect to locations in your bounds need to be
		/// transformed with this matrix.
		/// At the bottom of the class fierarchy we do this due to the fact that contentRect is always
		/// spot on with inward margining.
		/// </summary>
		public override System.Drawing.Drawing2D.Matrix Transform( )
		{
			// A new Matrix is built on every call. It is IDisposable, so the caller owns it. It
			// applies the same offset as MapMyContentSpaceToMySpace.
			System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix();
			matrix.Translate(contentGadget.X - contentGadget.OriginX, contentGadget.Y - contentGadget.OriginY);
			return matrix;
		}

		public virtual bool PointInContentLogicalBounds( PointF point )
		{
			return ContentLogicalBounds.Contains( point );
		}

		public virtual bool PointInContentBounds( PointF point )
		{
			return ContentBounds.Contains( point );
		}

		public override void Dispose( )
		{
			// margins is null from here on, so no margin calculation may run after Dispose.
			margins = null;
			base.Dispose( );
			if( contentGadget != null )
			{
				contentGadget.ClearGadgets( );
				contentGadget.Dispose( );
				contentGadget = null;
			}
		}

		public override void Draw( object sender, DrawableEventArgs eventArgs )
		{
			// Once ShouldDraw passes, SetupDrawing and TeardownDrawing always run as a pair, even
			// when the clip is empty and nothing is painted.
			if( ShouldDraw( sender, eventArgs ) )
			{
				SetupDrawing( eventArgs );

				// Normally the layers will take care of manipulating the clipping rect. But - what if you are such a thing and draw more than one layer in your code
				// and the dirty rect changed between those layers. In that case, this is needed on an object that can not be its own layer, since the layer drawing paradigm
				// will not handle that and not restore the state of the DrawableEventArgs clip.
				// This object may have decided that we should not even bother drawing. See the PlatForm splitter node. It decodes from the clip attribute that should or should not present its connecting lines etc
				RectangleF clip = eventArgs.Graphics.GetClipBounds( );
				if( clip.Width > 0 && clip.Height > 0 )
				{
					// Painting order, back to front: background, background drawer, midground,
					// drawer, content children, foreground, foreground drawer, then the resize
					// handle on top.
					DrawBackground( sender, eventArgs );
					if( backgroundDrawer != null )
					{
						backgroundDrawer( sender, eventArgs );
					}
					DrawMidground( sender, eventArgs );
					if( drawer != null )
					{
						drawer( sender, eventArgs );
					}
					contentGadget.Draw( sender, eventArgs );
					// Derivers of this class will need to behave similarly to this consumer of this class
					DrawForeground( sender, eventArgs );
					if( foregroundDrawer != null )
					{
						foregroundDrawer( sender, eventArgs );
					}
					// The resize handle appears only while the gadget is both selected and
					// user-sizeable. Otherwise it is hidden on every pass.
					if( Selected && UserSizeable )
					{
						DrawResizeGadget( sender, eventArgs );
					}
					else
					{
						HideResizeGadget( );
					}
				}
				TeardownDrawing( eventArgs );
			}
		}

		/// <summary>
		/// Pairs a border rectangle with its corner radius.
		/// </summary>
		protected readonly struct BorderInfo
		{
			public readonly RectangleF Rect;
			public readonly float CornerR;
			public BorderInfo(RectangleF rect, float cornerR)
			{
				Rect = rect;
				CornerR = cornerR;
			}
		}

		/// <summary>
		/// Draws the shadow first and then the border over it. A transparent box gets a partly
		/// transparent shadow, and a lightened border is drawn with a hatched brush.
		/// </summary>
		/// <param name="eventArgs"></param>
		/// <param name="boxOptions"></param>
		/// <param name="outerInfo"></param>
		/// <param name="drawLightened"></param>
		protected void DrawShadowAndBorder( DrawableEventArgs eventArgs, BoxOptions boxOptions, BorderInfo outerInfo, bool drawLightened )
		{
			// Draw shadow first so I can draw the border over it later
			if( !String.IsNullOrEmpty( boxOptions.ShadowColor ) )
			{
				Color shadowColor = GraphicsUtils.GenerateColor( boxOptions.ShadowColor, Color.White );
				if( boxOptions.Transparent )
				{
					// An alpha of 170 out of 255 keeps about two thirds of the shadow's opacity
					// for transparent boxes.
					shadowColor = Color.FromArgb( 170, shadowColor );
				}
				using( SolidBrush shadowBrush = new SolidBrush( shadowColor ) ) // Causes Dispose on EOB
				{
					eventArgs.Graphics.ShadowRectangle( shadowBrush, outerInfo.Rect, outerInfo.CornerR );
				}
			}

			if( !String.IsNullOrEmpty( boxOptions.BorderColor ) )
			{
				Color borderColor = GraphicsUtils.GenerateColor( boxOptions.BorderColor, Color.White );
				if( !boxOptions.ThreeDimensional )
				{
					// A lightened border uses a 50 percent hatch with white, which alternates
					// border and white pixels instead of using a lighter color.
					using( Brush borderBrush = drawLightened ? new HatchBrush( HatchStyle.Percent50, borderColor, Color.White ) as Brush : new SolidBrush( borderColor ) )
					{
						Pen borderPen = new Pen( borderBrush );
						borderPen.Width = 0.010416666666666666666666666666667f; // One pixel width border // This value comes directly from cummulative changes split out of other code
						using( borderPen ) // Causes Dispose on EOB
						{
							if( boxOptions.DoubleLine )
							{
								// The inner line follows the margined content box with a fixed
								// corner radius of 0.03 when rounded, independent of
								// outerInfo.CornerR.
								BorderInfo innerInfo = new BorderInfo( MarginedBounds, boxOptions.RoundedCorners ? 0.03f : 0 );
								// Drawn before the pen changes, so the inner line keeps the
								// one-pixel width and the default center alignment.
								eventArgs.Graphics.DrawRectangle( borderPen, null, innerInfo.Rect, innerInfo.CornerR );
								borderPen.Alignment = System.Drawing.Drawing2D.PenAlignment.Inset; // Draw just inside the boundary so we don't cause pixels outside of the clip region to draw
								borderPen.Width = 0.025f;
								eventArgs.Graphics.DrawRectangle( borderPen, null, outerInfo.Rect, outerInfo.CornerR );
							}
							else
							{
								eventArgs.Graphics.DrawRectangle( borderPen, null, outerInfo.Rect, outerInfo.CornerR );
							}
						}
					}
				}
				else
				{
					// The 3D frame lightens the color itself by 0.66 instead of using a hatch.
					GraphicsUtils.Draw3DFrame( eventArgs.Graphics, outerInfo.Rect, .08f, drawLightened ? GraphicsUtils.LightenColor( borderColor, .66f ) : borderColor, boxOptions.DoubleLine );
				}
			}

		}

		/// <summary>
		/// Generally we don't need a delegation method here, because these things are right at the point where the consumer
		/// requests this gadget to manipulate its contentGadget.
		/// </summary>
		/// <param name="gadget"></param>
		public override void AddContentGadget( IGadget gadget )
		{
			// Children go into the content gadget, so they are placed in content space and drawn
			// in the content step of Draw.
			contentGadget.Gadgets.Add( gadget );
		}

		public override void RemoveContentGadget( IGadget gadget )
		{
			contentGadget.Gadgets.Remove( gadget );
		}

		public override void AddContentManagedObject( IDisposable disposable )
		{
			contentGadget.ManagedObjects.Add( disposable );
		}

		public override void RemoveContentManagedObject( IDisposable disposable )
		{
			contentGadget.ManagedObjects.Remove( disposable );
		}

		/// <summary>
		/// This is in class space, so it must be adjusted relative to your parents space, and no
		/// margins must be applied.  this margin calcing must happen in any class that derives from ViewRect.
		/// </summary>
		protected MarginsF margins = new MarginsF( 0, 0, 0, 0 );
		protected ContentGadget contentGadget = new ContentGadget();
	}
}
