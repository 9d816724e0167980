namespace FTM.Charting.Shared.Drawing
{
	using System.Drawing;
	using System.Drawing.Drawing2D;

	/// <summary>
	/// Represents a linear gradient brush with a start rectangle,
	/// start color, and end color.
	/// </summary>
	public abstract class GradientChartBrush : ChartBrush
	{
		/// <summary>
		/// Gets the bounds of the ChartBrush.
		/// </summary>
		public ChartRect Bounds { get; }

		/// <summary>
		/// Gets the colors where the gradient brush begins.
		/// </summary>
		public ChartColor StartColor { get; }

		/// <summary>
		/// Gets the colors where the gradient brush ends.
		/// </summary>
		public ChartColor EndColor { get; }

		/// <summary>
		/// Set by each subclass; it decides the direction the colours run across Bounds.
		/// </summary>
		public abstract Mode GradientMode { get; }

		/// <summary>
		/// Values match LinearGradientMode one to one so the plain cast in ToBaseGradientBrush maps
		/// them; keep them in step.
		/// </summary>
		public enum Mode : int
		{
			Horizontal = (int)LinearGradientMode.Horizontal,
			Vertical = (int)LinearGradientMode.Vertical,
			ForwardDiagonal = (int)LinearGradientMode.ForwardDiagonal,
			BackwardDiagonal = (int)LinearGradientMode.BackwardDiagonal,
		}

		/// <summary>
		/// Initializes a new instance of the LinearGradientChartBrush class with
		/// the specified points and colors.
		/// </summary>
		/// <param name="bounds">The start rectangle.</param>
		/// <param name="startColor">Starting color. The brush uses this color on the start rectangle.</param>
		/// <param name="endColor">Ending color. The brush uses this color on the end rectangle.</param>
		protected GradientChartBrush(RectangleF bounds, System.Drawing.Color startColor, System.Drawing.Color endColor)
		{
			this.Bounds = new ChartRect(bounds);
			this.StartColor = new ChartColor(startColor);
			this.EndColor = new ChartColor(endColor);
		}

		/// <summary>
		/// Converts the currently referenced GradientChartBrush into a System.Drawing.LinearGradientBrush.
		/// This provides cross platform compatibility as the Octtree and its derivatives are depending on a
		/// .Net framework function LinearGradientBrush;
		/// </summary>
		/// <returns>The converted LinearGradientBrush</returns>
		protected LinearGradientBrush ToBaseGradientBrush()
		{
			// Bounds with zero width or height make the LinearGradientBrush constructor throw an
			// ArgumentException.
			var ret = new LinearGradientBrush(
				new RectangleF(this.Bounds.X, this.Bounds.Y, this.Bounds.Width, this.Bounds.Height),
				System.Drawing.Color.FromArgb(this.StartColor.A, this.StartColor.R, this.StartColor.G, this.StartColor.B),
				System.Drawing.Color.FromArgb(this.EndColor.A, this.EndColor.R, this.EndColor.G, this.EndColor.B),
				(LinearGradientMode)this.GradientMode
				);

			return ret;
		}

		/// <summary>
		/// Returns a new brush on every call; the caller disposes it.
		/// </summary>
		public override System.Drawing.Brush ToSDBrush()
		{
			return ToBaseGradientBrush();
		}

		/// <summary>
		/// Renders the brush over a w by h area into a new bitmap scaled by scale; the caller owns
		/// and disposes the image.
		/// </summary>
		public System.Drawing.Image ToImage(float w, float h, float scale)
		{
			// Pixel sizes are truncated: w=10.5 with scale 2 gives 21, w=10.3 with scale 1 gives
			// 10. A size that truncates to 0 makes Bitmap throw.
			var img = new System.Drawing.Bitmap((int)(w*scale), (int)(h*scale));

			try
			{
				using (var g = System.Drawing.Graphics.FromImage(img))
				{
					// Lets the drawing use unscaled units (0..w, 0..h) while filling the scaled
					// bitmap.
					g.ScaleTransform(scale, scale);

					using (var b = ToSDBrush())
					{
						// The gradient is laid out by Bounds, not by this 0..w rectangle, so a
						// Bounds offset shifts the colours within the image.
						g.FillRectangle(b, new System.Drawing.RectangleF(0f, 0.0f, w, h));
					}
				}
				return img;
			}
			catch
			{
				// The bitmap is disposed here because the caller never receives it on failure; the
				// bare throw keeps the original exception and stack.
				if (img != null)
					img.Dispose();
				throw;
			}
		}

		/// <summary>
		/// Same as the other overload, but only the interior of p is painted.
		/// </summary>
		public System.Drawing.Image ToImage(float w, float h, GraphicsPath p, float scale)
		{
			var img = new System.Drawing.Bitmap((int)(w*scale), (int)(h*scale));

			try
			{
				using (var g = System.Drawing.Graphics.FromImage(img))
				{
					g.ScaleTransform(scale, scale);
					using (var b = ToSDBrush())
					{
						// The path is in unscaled units; pixels outside it are left as created by
						// Bitmap.
						g.FillPath(b, p);
					}
				}
				return img;
			}
			catch
			{
				if (img != null)
					img.Dispose();
				throw;
			}
		}
	}
}
