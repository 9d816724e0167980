using System;
using System.Drawing;
using FTM.Charting.Shared.Containers.EventArgs;

namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// Arguments of a draw pass: the renderer to draw on, the area being drawn (ClipRectangle), the
	/// event that started the pass (a paint or print-page event, if any) and named values.
	/// </summary>
	public class DrawableEventArgs : StringDictionaryEventArgs
	{
		private readonly IChartRenderer graphics;
		private readonly EventArgs sourceEventArgs;
		private RectangleF clipRectangle;

		public DrawableEventArgs( IChartRenderer graphics )
		{
			this.graphics = graphics;
			clipRectangle = graphics.GetClipBounds();
		}

		/// <summary>
		/// Wraps a GDI+ surface; the Graphics stays the caller's to dispose.
		/// </summary>
		public DrawableEventArgs( Graphics graphics ) : this( null, graphics )
		{
		}

		public DrawableEventArgs( EventArgs sourceEventArgs, Graphics graphics )
		{
			this.sourceEventArgs = sourceEventArgs;
			// The renderer is not disposed here: that would dispose the caller's Graphics.
			this.graphics = ChartRendererWF.FromGraphics( graphics );
			clipRectangle = graphics.ClipBounds;
		}

		public IChartRenderer Graphics
		{
			get { return graphics; }
		}

		/// <summary>
		/// The area of chart space being drawn; starts as the surface's clip bounds.
		/// </summary>
		public RectangleF ClipRectangle
		{
			get { return clipRectangle; }
			set { clipRectangle = value; }
		}

		/// <summary>
		/// Whether the event that started this draw pass is a T (for example PrintPageEventArgs).
		/// </summary>
		public bool IsA<T>() where T : EventArgs
		{
			return sourceEventArgs is T;
		}
	}
}
