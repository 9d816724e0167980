using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// GDI+ helpers of the chart renderer: moving points, sizes and rectangles between coordinate
	/// spaces, rounded rectangles and drop shadows.
	/// </summary>
	public static class GraphicsUtils
	{
		/// <summary>
		/// Drop shadows fall this many device pixels right and down of the shape.
		/// </summary>
		private const float ShadowOffsetInPixels = 3.0f;

		/// <summary>
		/// Moves rect (keeping its size) so it lies inside area; a rect larger than the area keeps
		/// its left/top edge on the area's.
		/// </summary>
		public static RectangleF MoveRectangleIntoArea( RectangleF rect, RectangleF area )
		{
			rect.X = Math.Max( area.Left, Math.Min( rect.X, area.Right - rect.Width ) );
			rect.Y = Math.Max( area.Top, Math.Min( rect.Y, area.Bottom - rect.Height ) );
			return rect;
		}

		public static PointF TransformPoint( Graphics gr, CoordinateSpace destSpace, CoordinateSpace srcSpace, PointF pt )
		{
			PointF[] pts = { pt };
			gr.TransformPoints( destSpace, srcSpace, pts );
			return pts[0];
		}

		/// <summary>
		/// The same for a whole-pixel point; GDI+ rounds the result.
		/// </summary>
		public static Point TransformPoint( Graphics gr, CoordinateSpace destSpace, CoordinateSpace srcSpace, Point pt )
		{
			Point[] pts = { pt };
			gr.TransformPoints( destSpace, srcSpace, pts );
			return pts[0];
		}

		/// <summary>
		/// Maps both corners, so the result stays a rectangle as long as the transform does not rotate.
		/// </summary>
		public static RectangleF TransformRectangle( Graphics gr, CoordinateSpace destSpace, CoordinateSpace srcSpace, RectangleF rect )
		{
			PointF[] pts = { rect.Location, new PointF( rect.Right, rect.Bottom ) };
			gr.TransformPoints( destSpace, srcSpace, pts );
			return RectangleF.FromLTRB( Math.Min( pts[0].X, pts[1].X ), Math.Min( pts[0].Y, pts[1].Y ),
				Math.Max( pts[0].X, pts[1].X ), Math.Max( pts[0].Y, pts[1].Y ) );
		}

		/// <summary>
		/// A size is a vector: only the scale of the transform applies, not its offset.
		/// </summary>
		public static SizeF TransformSize( Graphics gr, CoordinateSpace destSpace, CoordinateSpace srcSpace, SizeF sz )
		{
			PointF[] pts = { PointF.Empty, new PointF( sz.Width, sz.Height ) };
			gr.TransformPoints( destSpace, srcSpace, pts );
			return new SizeF( Math.Abs( pts[1].X - pts[0].X ), Math.Abs( pts[1].Y - pts[0].Y ) );
		}

		/// <summary>
		/// The size of one device pixel in page units.
		/// </summary>
		public static SizeF PointSize( Graphics gr )
		{
			return TransformSize( gr, CoordinateSpace.Page, CoordinateSpace.Device, new SizeF( 1, 1 ) );
		}

		public static Point ConvertPoint( PointF pt )
		{
			return Point.Round( pt );
		}

		public static Rectangle ConvertRectangle( RectangleF rect )
		{
			return Rectangle.Round( rect );
		}

		public static RectangleF ConvertRectangle( Rectangle rect )
		{
			return rect;
		}

		public static Size ConvertSize( SizeF sz )
		{
			return Size.Round( sz );
		}

		/// <summary>
		/// A rectangle path whose corners are quarter circles of the given radius (the radius is
		/// limited to half the shorter side).
		/// </summary>
		public static GraphicsPath RoundedRectF( RectangleF rect, float radius )
		{
			GraphicsPath path = new GraphicsPath();
			float r = Math.Min( radius, Math.Min( rect.Width, rect.Height ) / 2.0f );
			if( r <= 0 )
			{
				path.AddRectangle( rect );
				return path;
			}
			float d = r * 2.0f;
			path.AddArc( rect.X, rect.Y, d, d, 180, 90 );
			path.AddArc( rect.Right - d, rect.Y, d, d, 270, 90 );
			path.AddArc( rect.Right - d, rect.Bottom - d, d, d, 0, 90 );
			path.AddArc( rect.X, rect.Bottom - d, d, d, 90, 90 );
			path.CloseFigure();
			return path;
		}

		/// <summary>
		/// Fills the path, moved right and down by the shadow offset, with the shadow brush. With no
		/// brush no shadow is drawn.
		/// </summary>
		public static void ShadowPath( Graphics gr, Brush brush, GraphicsPath path )
		{
			if( brush == null || path == null )
			{
				return;
			}
			SizeF offset = ShadowOffset( gr );
			using( GraphicsPath shadow = (GraphicsPath)path.Clone() )
			using( Matrix move = new Matrix() )
			{
				move.Translate( offset.Width, offset.Height );
				shadow.Transform( move );
				gr.FillPath( brush, shadow );
			}
		}

		/// <summary>
		/// Draws the outline of a rectangle given in floating point.
		/// </summary>
		public static void DrawRectangle( Graphics gr, Pen pen, RectangleF rect )
		{
			gr.DrawRectangle( pen, rect.X, rect.Y, rect.Width, rect.Height );
		}

		public static void ShadowRect( Graphics gr, Brush brush, RectangleF rect )
		{
			if( brush == null )
			{
				return;
			}
			SizeF offset = ShadowOffset( gr );
			rect.Offset( offset.Width, offset.Height );
			gr.FillRectangle( brush, rect );
		}

		/// <summary>
		/// A colour from an option string: hex RRGGBB or AARRGGBB (with or without '#') or a colour
		/// name; anything else (empty, "None", unknown names) gives the fallback.
		/// </summary>
		public static Color GenerateColor( string colorText, Color fallback )
		{
			if( string.IsNullOrEmpty( colorText ) )
			{
				return fallback;
			}
			string hex = colorText.TrimStart( '#' );
			int argb;
			if( ( hex.Length == 6 || hex.Length == 8 ) &&
				int.TryParse( hex, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out argb ) )
			{
				return hex.Length == 6 ? Color.FromArgb( 255, Color.FromArgb( argb ) ) : Color.FromArgb( argb );
			}
			Color named = Color.FromName( colorText );
			return named.IsKnownColor ? named : fallback;
		}

		/// <summary>
		/// Moves each channel the given fraction of the way to white (0 keeps the colour, 1 gives
		/// white); alpha is kept.
		/// </summary>
		public static Color LightenColor( Color color, float amount )
		{
			amount = Math.Max( 0, Math.Min( 1, amount ) );
			return Color.FromArgb( color.A,
				(int)( color.R + ( 255 - color.R ) * amount ),
				(int)( color.G + ( 255 - color.G ) * amount ),
				(int)( color.B + ( 255 - color.B ) * amount ) );
		}

		/// <summary>
		/// Moves each channel the given fraction of the way to black; alpha is kept.
		/// </summary>
		public static Color DarkenColor( Color color, float amount )
		{
			amount = Math.Max( 0, Math.Min( 1, amount ) );
			return Color.FromArgb( color.A,
				(int)( color.R * ( 1 - amount ) ),
				(int)( color.G * ( 1 - amount ) ),
				(int)( color.B * ( 1 - amount ) ) );
		}

		/// <summary>
		/// A raised frame of the given width just inside rect: top and left edges lit, bottom and
		/// right shaded; reverse swaps them (a sunken frame).
		/// </summary>
		public static void Draw3DFrame( IChartRenderer graphics, RectangleF rect, float width, Color color, bool reverse )
		{
			Color lit = LightenColor( color, 0.5f );
			Color shaded = DarkenColor( color, 0.5f );
			if( reverse )
			{
				Color swap = lit;
				lit = shaded;
				shaded = swap;
			}
			RectangleF inner = RectangleF.Inflate( rect, -width, -width );
			using( PathBuffer litPath = new PathBuffer() )
			using( PathBuffer shadedPath = new PathBuffer() )
			using( Brush litBrush = new SolidBrush( lit ) )
			using( Brush shadedBrush = new SolidBrush( shaded ) )
			{
				litPath.AddLines( new[] { new PointF( rect.Left, rect.Bottom ), new PointF( rect.Left, rect.Top ), new PointF( rect.Right, rect.Top ),
					new PointF( inner.Right, inner.Top ), new PointF( inner.Left, inner.Top ), new PointF( inner.Left, inner.Bottom ) } );
				shadedPath.AddLines( new[] { new PointF( rect.Right, rect.Top ), new PointF( rect.Right, rect.Bottom ), new PointF( rect.Left, rect.Bottom ),
					new PointF( inner.Left, inner.Bottom ), new PointF( inner.Right, inner.Bottom ), new PointF( inner.Right, inner.Top ) } );
				graphics.DrawPath( null, litBrush, litPath );
				graphics.DrawPath( null, shadedBrush, shadedPath );
			}
		}

		private static SizeF ShadowOffset( Graphics gr )
		{
			SizeF pixel = PointSize( gr );
			return new SizeF( pixel.Width * ShadowOffsetInPixels, pixel.Height * ShadowOffsetInPixels );
		}

		/// <summary>
		/// The drop shadow's offset in inches (the shadow's pixel offset at 96 dpi), for the
		/// margins a shadowed box keeps free.
		/// </summary>
		public static SizeF ShadowSize()
		{
			return new SizeF( ShadowOffsetInPixels / 96.0f, ShadowOffsetInPixels / 96.0f );
		}

		/// <summary>
		/// The smallest rectangle holding every point (Empty for none).
		/// </summary>
		public static RectangleF BoundingRectangle( this PointF[] points )
		{
			if( points == null || points.Length == 0 )
			{
				return RectangleF.Empty;
			}
			float left = points[0].X, top = points[0].Y, right = left, bottom = top;
			foreach( PointF p in points )
			{
				left = Math.Min( left, p.X );
				top = Math.Min( top, p.Y );
				right = Math.Max( right, p.X );
				bottom = Math.Max( bottom, p.Y );
			}
			return RectangleF.FromLTRB( left, top, right, bottom );
		}

		/// <summary>
		/// The union of all the rectangles (Empty for none).
		/// </summary>
		public static RectangleF UnionRectangles( this RectangleF[] rects )
		{
			if( rects == null || rects.Length == 0 )
			{
				return RectangleF.Empty;
			}
			RectangleF union = rects[0];
			for( int i = 1; i < rects.Length; i++ )
			{
				union = RectangleF.Union( union, rects[i] );
			}
			return union;
		}

		public static PointF RectangleCenter( RectangleF rect )
		{
			return new PointF( rect.X + rect.Width / 2, rect.Y + rect.Height / 2 );
		}

		/// <summary>
		/// A width by height rectangle centred on center.
		/// </summary>
		public static RectangleF GenerateRectangle( PointF center, float width, float height )
		{
			return new RectangleF( center.X - width / 2, center.Y - height / 2, width, height );
		}

		public static PointF RoundPointF( PointF point, int decimals )
		{
			return new PointF( (float)Math.Round( point.X, decimals ), (float)Math.Round( point.Y, decimals ) );
		}

		/// <summary>
		/// The corners of rect turned by angle degrees about its centre: top left, top right,
		/// bottom right, bottom left.
		/// </summary>
		public static PointF[] RectangleToTransformedPoints( RectangleF rect, float angle )
		{
			PointF[] points = {
				new PointF( rect.Left, rect.Top ), new PointF( rect.Right, rect.Top ),
				new PointF( rect.Right, rect.Bottom ), new PointF( rect.Left, rect.Bottom ) };
			if( angle != 0 )
			{
				using( Matrix m = new Matrix() )
				{
					m.RotateAt( angle, RectangleCenter( rect ) );
					m.TransformPoints( points );
				}
			}
			return points;
		}

		/// <summary>
		/// The closed outline (first corner repeated) of rect turned by angle degrees about its centre.
		/// </summary>
		public static PointF[] GetBoundingPath( RectangleF rect, float angle )
		{
			PointF[] corners = RectangleToTransformedPoints( rect, angle );
			return new PointF[] { corners[0], corners[1], corners[2], corners[3], corners[0] };
		}

		/// <summary>
		/// The axis-aligned bounds of rect turned by angle degrees about its centre.
		/// </summary>
		public static RectangleF GetBounds( RectangleF rect, float angle )
		{
			return BoundingRectangle( RectangleToTransformedPoints( rect, angle ) );
		}

		public static Region GetBoundingRegion( RectangleF rect, float angle )
		{
			using( GraphicsPath path = new GraphicsPath() )
			{
				path.AddPolygon( RectangleToTransformedPoints( rect, angle ) );
				return new Region( path );
			}
		}

		/// <summary>
		/// Whether the boxes sit side by side (their centres spread wider than tall) rather than
		/// stacked; a single box counts as side by side.
		/// </summary>
		public static bool RectanglesOrientedHorizontally( RectangleF[] rects )
		{
			PointF[] centers = new PointF[rects.Length];
			for( int i = 0; i < rects.Length; i++ )
			{
				centers[i] = RectangleCenter( rects[i] );
			}
			RectangleF spread = BoundingRectangle( centers );
			return spread.Width >= spread.Height;
		}

		/// <summary>
		/// Draws a path with an optional fill colour.
		/// </summary>
		public static void DrawPath( this IChartRenderer graphics, Pen pen, Color? fill, PathBuffer path )
		{
			if( fill.HasValue )
			{
				using( Brush brush = new SolidBrush( fill.Value ) )
				{
					graphics.DrawPath( pen, brush, path );
				}
			}
			else
			{
				graphics.DrawPath( pen, null, path );
			}
		}
	}
}
