using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing.Imaging;

using SDP = System.Drawing.PointF;
namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// Summary description for ChartRendererWF.
	/// </summary>
	public class ChartRendererWF : IChartRenderer, IDisposable
	{
		#region Contructor
		/// <summary>
		/// Owned by the renderer: Dispose releases it, including a Graphics handed to FromGraphics.
		/// </summary>
		Graphics _gr;

		public static IChartRenderer FromGraphics( Graphics gr )
		{
			return new ChartRendererWF( gr );
		}

		public static IChartRenderer FromImage( Image image )
		{
			// The Graphics created here belongs to the renderer and is released by its Dispose.
			return FromGraphics( Graphics.FromImage( image ) );
		}

		private ChartRendererWF( Graphics gr )
		{
			_gr = gr;
		}

        /// <summary>
        /// Free unmanaged variables
        /// </summary>
        public void Dispose()
		{
			// Cleared before disposing so a second Dispose does nothing.
			var temp = _gr;
			_gr = null;
			temp?.Dispose();
		}

		#endregion

		#region IChartRenderer Members

		/// <summary>
		/// Start the page and configure drawing parameters
		/// </summary>
		/// <param name="pageUnit">Unit in which the drawing will be done</param>
		/// <param name="size">page size</param>
		//
		// PS:	This should be in the constructor but due to uncertainty
		//		about how to set the rendered size we will do page setups
		//		latewwre. Tt would have been nice if the ChartRender constructor
		//		could have taken in the size required for rendering.
		//		Then the drawing parameter could have been set on break,
		//		it now will be on every page start.
		public void StartPage( GraphicsUnit pageUnit, SizeF size )
		{
			// Every later coordinate is read in this unit.
			_gr.PageUnit = pageUnit;
		}

		/// <summary>
		/// End page action
		/// </summary>
		public void ClosePage()
		{
		}

		/// <summary>
		/// Push the current state of all graphics state settings
		/// </summary>
		public IDisposable PushState()
		{
			// Saves the whole graphics state, clip and transform included. Dispose in reverse
			// order of pushing, since GDI+ Restore also drops states saved after the one restored.
			return new AllState( this ); 
		}

		/// <summary>
		/// Push the current state
		/// </summary>
		public IDisposable PushState( TextRenderingHint hint )
		{
			return new HintState( hint, this ); 
		}

		/// <summary>
		/// Push the current state
		/// </summary>
		public IDisposable PushState( SmoothingMode mode )
		{
			return new AAState( mode, this ); 
		}
		/// <summary>
		/// Translate the current transform and push the current state
		/// </summary>
		public IDisposable PushTranslate( float x, float y )
		{
			// Pure translation; it is prepended, so x and y are in the current local coordinates.
			Matrix m = new Matrix( 1, 0, 0, 1, x, y );
			return PushTransform( m );
		}

		/// <summary>
		/// Rotate the current transform and push the current state
		/// </summary>
		public IDisposable PushRotate( float ang, float centerX, float centerY )
		{
			// Translate, rotate, translate back turns about (centerX, centerY) rather than the
			// origin; ang is in degrees, and with y down positive angles turn clockwise.
			Matrix m = new Matrix( 1, 0, 0, 1, 0, 0 );
			m.Translate( centerX, centerY );
			m.Rotate( ang );
			m.Translate( -centerX, -centerY );
			return PushTransform( m );
		}

		private IDisposable PushTransform( Matrix m )
		{
			return new TransformState( m, this ); 
		}

		/// <summary>
		/// Get/Set the transform matrix.
		/// </summary>
		public Matrix Transform
		{
			// Graphics.Transform returns a copy, so changing the returned matrix has no effect
			// until it is assigned back.
			get { return _gr.Transform; }
			set { _gr.Transform = value; }
		}

		/// <summary>
		/// Apply a scale transform
		/// </summary>
		/// <param name="sx">x coordinate scale</param>
		/// <param name="sy">y coordinate scale</param>
		public void ScaleTransform( float sx, float sy )
		{
			_gr.ScaleTransform( sx, sy );
		}

		/// <summary>
		/// Apply a tranlation transform
		/// </summary>
		/// <param name="dx">x coordinate translation</param>
		/// <param name="dy">y coordinate translation</param>
		public void TranslateTransform( float dx, float dy )
		{
			_gr.TranslateTransform( dx, dy );
		}

		/// <summary>
		/// Return Page points
		/// </summary>.
		/// <param name="devicePoint">Display point</param>
		/// <returns>standard units point</returns>
		public SDP PagePointFromDevice( SDP devicePoint )
		{
			// Maps device pixels to page units under the current transform and page unit.
			return GraphicsUtils.TransformPoint( _gr, CoordinateSpace.Page, CoordinateSpace.Device, devicePoint );
		}

		/// <summary>
		/// Convert a display rectangle to standard units
		/// </summary>
		/// <param name="deviceRect">Display point</param>
		/// <returns>standard units point</returns>
		public RectangleF PageRectFromDevice( RectangleF deviceRect )
		{
			return GraphicsUtils.TransformRectangle( _gr, CoordinateSpace.Page, CoordinateSpace.Device, deviceRect );
		}

		/// <summary>
		/// Size of a point in standard units
		/// </summary>
		public SizeF PointSize
		{
			get { return GraphicsUtils.PointSize( _gr ); }
		}

		/// <summary>
		/// Convert a size in inches to the standard device
		/// </summary>
		/// <param name="sz">Size in inches</param>
		/// <returns>size in device unints</returns>
		public SizeF SizeFromInchesToDevice( SizeF sz )
		{
			// Measures sz in inches by switching the page unit, restores the unit, then maps the
			// device size back into the current page unit; the unit must be restored before the
			// second transform. With a millimeter page unit, 1 x 1 inch comes back as 25.4 x 25.4
			// whatever the resolution.
			GraphicsUnit unit = _gr.PageUnit;
			_gr.PageUnit = GraphicsUnit.Inch;
			sz = GraphicsUtils.TransformSize( _gr, CoordinateSpace.Device, CoordinateSpace.Page, sz );
			_gr.PageUnit = unit;
			return GraphicsUtils.TransformSize( _gr, CoordinateSpace.Page, CoordinateSpace.Device, sz );
		}

		/// <summary>
		/// Set the clip region. Overrides existing clip settings.
		/// </summary>
		/// <param name="clipRegion"></param>
		public void SetClip( Region clipRegion )
		{
			// Replaces the clip outright; PushClip intersects instead and can only shrink it.
			_gr.Clip = clipRegion;
		}

		/// <summary>
		/// Return the existing clip bounds
		/// </summary>
		/// <returns></returns>
		public RectangleF ClipBounds
		{
			get{ return _gr.ClipBounds; }
		}

		/// <summary>
		/// Return the bounds of the current clip region
		/// </summary>
		/// <returns></returns>
		public RectangleF GetClipBounds()
		{
			// Returns RectangleF.Empty once the renderer is disposed; bounds are in world
			// coordinates.
			return _gr?.Clip.GetBounds( _gr ) ?? RectangleF.Empty;
		}

		/// <summary>
		/// Setup intersects with existing clip range and push
		/// the current state
		/// </summary>
		/// <param name="r">clip rectangle</param>
		public IDisposable PushClip( RectangleF r )
		{
			// Saves the full state and intersects with r; disposing restores the earlier clip. An
			// r outside the current clip leaves nothing drawable.
			return new ClipState( r, this );
		}


		/// <summary>
		/// Draw an image to a specified rect
		/// </summary>
		/// <param name="image">bitmap to draw</param>
		/// <param name="destRect">destination rectangle</param>
		public void DrawImage( Image image, RectangleF destRect )
		{
			_gr.DrawImage( image, destRect );
		}

		/// <summary>
		/// transparency acts as an alpha multiplier: 1 draws opaque, 0.5 halves every pixel's
		/// alpha, 0 draws nothing visible.
		/// </summary>
		public void DrawImage( Image image, RectangleF destRect, float transparency )
		{
			// draw transparent
			if( transparency >= 0.99f )
			{
				// At or near 1 the plain call is used, skipping the color matrix pass.
				_gr.DrawImage( image, destRect );
			}
			else
			{
				// Create image attributes 
				using( ImageAttributes imageAttributes = new ImageAttributes() )
				{
					//Make the ColorMatrix
					ColorMatrix colorMatrix = new ColorMatrix();

					colorMatrix.Matrix00 = colorMatrix.Matrix22 = colorMatrix.Matrix44 = 1f;
					colorMatrix.Matrix11 = 1f;
					// Identity everywhere except alpha, which is scaled by transparency.
					colorMatrix.Matrix33 = transparency;
					//   Set the ColorMatrix
					imageAttributes.SetColorMatrix( colorMatrix );

					// Upper-left, upper-right and lower-left corners; GDI+ derives the fourth, so
					// the image fills destRect.
					SDP[] destinationPoints =
						{
							destRect.Location,
							new SDP( destRect.Right, destRect.Top ),
							new SDP( destRect.Left, destRect.Bottom )								
						};
					// Source is the whole image in pixels, whatever its resolution.
					RectangleF sourceRect = new RectangleF( 0, 0, image.Width, image.Height );
					_gr.DrawImage( image, destinationPoints, sourceRect, GraphicsUnit.Pixel, imageAttributes );				
				}	
			}			
		}

		/// <summary>
		/// Draw a line defined by two points
		/// </summary>
		/// <param name="pen">Pen used to draw line</param>
		/// <param name="a">start point</param>
		/// <param name="b">end point</param>
		public void DrawLine( Pen pen, SDP a, SDP b )
		{
			_gr.DrawLine( pen, a, b );
		}

		/// <summary>
		/// Draw a line defined by two float coordinates
		/// </summary>
		/// <param name="pen">Pen used to draw line</param>
		/// <param name="left">left coordinate</param>
		/// <param name="top">top coordinate</param>
		/// <param name="right">right coordinate</param>
		/// <param name="bottom">bottom coordinate</param>
		public void DrawLine( Pen pen, float left, float top, float right, float bottom )
		{
			_gr.DrawLine( pen, left, top, right, bottom );
		}

		/// <summary>
		/// Draw a rectangle
		/// </summary>
		/// <param name="pen">Optional pen to draw border</param>
		/// <param name="brush">Optional brush</param>
		/// <param name="rect">The rect to draw.</param>
		public void DrawRectangle( Pen pen, Brush brush, RectangleF rect )
		{
			// Fill first so the outline is drawn on top of it.
			if( brush != null )
			{
				_gr.FillRectangle( brush, rect );
			}
			if( pen != null )
			{
				_gr.DrawRectangle( pen, rect.X, rect.Y, rect.Width, rect.Height );
			}
		}

		/// <summary>
		/// Draw a rounded corner rectangle
		/// </summary>
		/// <param name="pen">Optional pen to draw border</param>
		/// <param name="brush">Optional brush</param>
		/// <param name="rect">The rect to draw.</param>
		/// <param name="radius">The corner radius</param>
		public void DrawRectangle( Pen pen, Brush brush, RectangleF rect, float radius )
		{
			if( pen == null && brush == null )
				return;

			GraphicsPath path = null;
			// Zero or negative radius means square corners.
			if( radius <= 0 )
			{
				path = new GraphicsPath();
				path.AddRectangle( rect );
			}
			else
			{
				path = GraphicsUtils.RoundedRectF( rect, radius );
			}

			if( brush != null )
			{
				_gr.FillPath( brush, path );
			}
			if( pen != null )
			{
				_gr.DrawPath( pen, path );
			}
			// The path is built per call and disposed here.
			path?.Dispose();
		}

		/// <summary>
		/// Draw a rectangle filled with a chart brush
		/// </summary>
		/// <param name="pen">Optional pen to draw border</param>
		/// <param name="brush">Optional brush</param>
		/// <param name="rect">The rect to draw.</param>
		/// <param name="radius">The corner radius</param>
		public void DrawChartRectangle( Pen pen, ChartBrush brush, RectangleF rect, float radius )
		{
			// The GDI+ brush is built per call and released once drawn; brush must not be null.
			using( Brush brush0 = brush.ToSDBrush() )
			{
				DrawRectangle( pen, brush0, rect, radius );
			}
		}

		/// <summary>
		/// Put down a path
		/// </summary>
		/// <param name="pen">Optional pen</param>
		/// <param name="brush">Optional fill</param>
		/// <param name="path">The path to draw</param>
		public void DrawPath( Pen pen, Brush brush, PathBuffer path )
		{
			// Nothing is drawn for a null or disposed buffer.
			if( path?.SDPath == null )
				return;

			if( brush != null )
			{
				_gr.FillPath( brush, path.SDPath );
			}
			if( pen != null )
			{
				_gr.DrawPath( pen, path.SDPath );
			}
		}

		/// <summary>
		/// Return the size in standard units of a string for the given font
		/// </summary>
		/// <param name="str">string to measure</param>
		/// <param name="font">font to use</param>
		/// <returns></returns>
		public SizeF MeasureString( string str, Font font )
		{
			return _gr.MeasureString( str, font );
		}		

		/// <summary>
		/// Draw a single line string
		/// </summary>
		/// <param name="str">String to draw</param>
		/// <param name="font">Font to draw in</param>
		/// <param name="brush">Brush to use</param>
		/// <param name="pt">Origin (upper left) of the string in standard units</param>
		public void DrawString( string str, Font font, Brush brush, SDP pt )
		{
			_gr.DrawString( str, font, brush, pt );
		}

		/// <summary>
		/// Draw a formatted string
		/// </summary>
		/// <param name="str">String to draw</param>
		/// <param name="font">Font to draw in</param>
		/// <param name="brush">Brush to use</param>
		/// <param name="pt">Origin (upper left) of the string in standard units</param>
		/// <param name="sf">String formatting parameters</param>
		public void DrawString( string str, Font font, Brush brush, SDP pt, StringFormat sf )
		{
			_gr.DrawString( str, font, brush, pt, sf );
		}

		/// <summary>
		/// Draw a string bounded by a rectangle
		/// </summary>
		/// <param name="str">String to draw</param>
		/// <param name="font">Font to draw in</param>
		/// <param name="brush">Brush to use</param>
		/// <param name="r">Rectangle where the string is draw within</param>
		/// <param name="fmt">String formatting parameters</param>
		public void DrawString( string str, Font font, Brush brush, RectangleF r, StringFormat fmt )
		{
			_gr.DrawString( str, font, brush, r, fmt );
		}

		public void DrawStringOutlined( string text, Font font, Brush brush, Pen pen, RectangleF bounds, StringFormat stringFormat )
		{
			SmoothingMode oldSmoothingMode = _gr.SmoothingMode;
			// Antialiasing is forced for the outline; the mode read above is written back again
			// after the state is restored.
			using( PushState( SmoothingMode.AntiAlias ) )
			{
				using( GraphicsPath path = new GraphicsPath() )
				{
					// GraphicsPath.AddString takes emSize in world units, so the point size is
					// converted to inches; the text matches the font size only when the page unit
					// is Inch.
					float emSize = font.Size;
					emSize = UnitConversionUtil.PointsToInches( emSize );
					path.AddString( text, font.FontFamily, (int)font.Style, emSize, bounds, stringFormat );
					// Fill then outline, so the pen stroke sits over the glyph edges.
					_gr.FillPath( brush, path );
					_gr.DrawPath( pen, path );
				}
			}
			_gr.SmoothingMode = oldSmoothingMode;
		}

		/// <summary>
		/// Draw a shadowed path
		/// A shadow is drawn first then the path is drawn brighter
		/// If gc.BackBrush is null then no shadowing is done.
		/// </summary>
		public void ShadowPath( Brush brush, GraphicsPath path )
		{
			GraphicsUtils.ShadowPath( _gr, brush, path );
		}

		/// <summary>
		/// Draw a shadowed rectangle
		/// If gc.BackBrush is null then no shadowing is done.
		/// </summary>
		/// <param name="rect">rect to draw around in standard units</param>
		public void ShadowRectangle( Brush brush, RectangleF rect, float cornerR )
		{
			// Square corners use the rectangle shadow; rounded ones go through a temporary path.
			if( cornerR <= 0 )
			{
				GraphicsUtils.ShadowRect( _gr, brush, rect );
			}
			else
			{
				using( var path = GraphicsUtils.RoundedRectF( rect, cornerR ) )
				{
					GraphicsUtils.ShadowPath( _gr, brush, path );
				}
			}
		}
		#endregion

		#region Nested helper classes
		/// <summary>
		/// Common base for all states
		/// </summary>
		abstract class BaseState : IDisposable
		{
			/// <summary>
			/// Each state is restored at most once; undo pushes in reverse order, as nested using
			/// blocks do.
			/// </summary>
			protected abstract void Restore( ChartRendererWF host );

			ChartRendererWF _host;
			/// <summary>ctor</summary>
			protected BaseState( ChartRendererWF host )
			{
				_host = host;
			}
			/// <summary>Release and restore state</summary>
			public void Dispose()
			{
				ChartRendererWF host = _host;
				// Host cleared first so repeated Dispose calls restore nothing.
				_host = null;
				if( host != null )
				{
					Restore( host );
				}
			}
		}

		/// <summary>
		/// Nested class helps with push and restore of the
		/// Graphics state
		/// </summary>
		class AllState : BaseState
		{
			GraphicsState _state;

			public AllState( ChartRendererWF host ) : base( host )
			{
				_state = host._gr.Save();
			}

			protected override void Restore( ChartRendererWF host )
			{
				host._gr.Restore( _state );
			}
		}


		/// <summary>
		/// Nested class helps with push and restore of the
		/// Graphics state
		/// </summary>
		class AAState : BaseState
		{
			SmoothingMode _mode;

			public AAState( SmoothingMode m, ChartRendererWF host ) : base( host )
			{
				// Previous mode saved before the new one is set; Restore writes it back even if
				// something else changed it meanwhile.
				_mode = host._gr.SmoothingMode;
				host._gr.SmoothingMode = m;
			}

			protected override void Restore( ChartRendererWF host )
			{
				host._gr.SmoothingMode = _mode;
			}
		}

		/// <summary>
		/// Nested class helps with push and restore of the
		/// TextRenderingHint state
		/// </summary>
		class HintState : BaseState
		{
			TextRenderingHint _hint;

			public HintState( TextRenderingHint h, ChartRendererWF host ) : base( host )
			{
				// Previous hint saved before the new one is set.
				_hint = host._gr.TextRenderingHint;
				host._gr.TextRenderingHint = h;
			}

			protected override void Restore( ChartRendererWF host )
			{
				host._gr.TextRenderingHint = _hint;
			}
		}

		/// <summary>
		/// Nested class helps with push and restore of the
		/// Transform matrix
		/// </summary>
		class TransformState : BaseState
		{
			readonly Matrix _m;

			public TransformState( Matrix m, ChartRendererWF host ) : base( host )
			{
				// Saved copy of the current matrix; m is then prepended, so it acts in the current
				// local coordinates.
				_m = host._gr.Transform;
				host._gr.MultiplyTransform( m );
			}

			protected override void Restore( ChartRendererWF host )
			{
				// Assigning the saved matrix discards everything multiplied in since, including by
				// nested pushes not yet disposed.
				host._gr.Transform = _m;
			}
		}

		/// <summary>
		/// Nested class helps with push and restore of the
		/// Graphics state
		/// </summary>
		class ClipState : BaseState
		{
			readonly GraphicsState _state;
			public ClipState( RectangleF clip, ChartRendererWF host ) : base( host )
			{
				// Saved first so Restore removes the intersection along with any other change made
				// inside.
				_state = host._gr.Save();
				host._gr.IntersectClip( clip );
			}

			protected override void Restore( ChartRendererWF host )
			{
				host._gr.Restore( _state );
			}
		}
		#endregion
	}
}
