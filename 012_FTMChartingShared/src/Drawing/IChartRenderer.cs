using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// The drawing surface the chart gadgets draw on (ChartRendererWF draws through GDI+).
	/// Coordinates are in the page unit set by StartPage (inches for charts).
	/// </summary>
	public interface IChartRenderer : IDisposable
	{
		void StartPage( GraphicsUnit pageUnit, SizeF size );
		void ClosePage();

		IDisposable PushState();
		IDisposable PushState( TextRenderingHint hint );
		IDisposable PushState( SmoothingMode mode );
		IDisposable PushTranslate( float x, float y );
		IDisposable PushRotate( float ang, float centerX, float centerY );
		IDisposable PushClip( RectangleF r );

		Matrix Transform { get; set; }
		void ScaleTransform( float sx, float sy );
		void TranslateTransform( float dx, float dy );

		PointF PagePointFromDevice( PointF devicePoint );
		RectangleF PageRectFromDevice( RectangleF deviceRect );
		SizeF PointSize { get; }
		SizeF SizeFromInchesToDevice( SizeF sz );

		void SetClip( Region clipRegion );
		RectangleF ClipBounds { get; }
		RectangleF GetClipBounds();

		void DrawImage( Image image, RectangleF destRect );
		void DrawImage( Image image, RectangleF destRect, float transparency );
		void DrawLine( Pen pen, PointF a, PointF b );
		void DrawLine( Pen pen, float left, float top, float right, float bottom );
		void DrawRectangle( Pen pen, Brush brush, RectangleF rect );
		void DrawRectangle( Pen pen, Brush brush, RectangleF rect, float radius );
		void DrawChartRectangle( Pen pen, ChartBrush brush, RectangleF rect, float radius );
		void DrawPath( Pen pen, Brush brush, PathBuffer path );
		SizeF MeasureString( string str, Font font );
		void DrawString( string str, Font font, Brush brush, PointF pt );
		void DrawString( string str, Font font, Brush brush, PointF pt, StringFormat sf );
		void DrawString( string str, Font font, Brush brush, RectangleF r, StringFormat fmt );
		void DrawStringOutlined( string text, Font font, Brush brush, Pen pen, RectangleF bounds, StringFormat stringFormat );
		void ShadowPath( Brush brush, GraphicsPath path );
		void ShadowRectangle( Brush brush, RectangleF rect, float cornerR );
	}
}
