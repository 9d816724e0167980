namespace FTM.Charting.Shared.Drawing
{
	using System.Drawing;
	using System.Drawing.Drawing2D;

	/// <summary>
	/// Represents a vertical linear gradient brush with a start rectangle,
	/// start color, and end color.
	/// </summary>
	public class VerticalTransparentGradientChartBrush : GradientChartBrush
	{
		/// <summary>
		/// Gets the Blend for this VerticalTransparentGradientChartBrush.
		/// </summary>
		public ChartBlend Blend { get; }

		/// <summary>
		/// StartColor at the top edge of Bounds, EndColor at the bottom.
		/// </summary>
		public override Mode GradientMode
		{
			get { return Mode.Vertical; }
		}

		/// <summary>
		/// Initializes a new instance of the VerticalTransparentGradientChartBrush class with
		/// the specified points and colors.
		/// </summary>
		/// <param name="bounds">The start rectangle.</param>
		/// <param name="startColor">Starting color. The brush uses this color on the start rectangle.</param>
		/// <param name="endColor">Ending color. The brush uses this color on the end rectangle.</param>
		/// <param name="blend">Blend for this VerticalTransparentGradientChartBrush.</param>
		public VerticalTransparentGradientChartBrush(RectangleF bounds, System.Drawing.Color startColor, System.Drawing.Color endColor, System.Drawing.Drawing2D.Blend blend)
			: base(bounds, startColor, endColor)
		{
			// A null blend still produces a ChartBlend, with null Factors and Positions.
			this.Blend = new ChartBlend(blend);
		}

		/// <summary>
		/// Converts the currently referenced VerticalTransparentGradientChartBrush into a System.Drawing.LinearGradientBrush.
		/// This provides cross platform compatibility as the Octtree and its derivatives are depending on a
		/// .Net framework function LinearGradientBrush;
		/// </summary>
		/// <returns>The converted LinearGradientBrush</returns>
		public override System.Drawing.Brush ToSDBrush()
		{
			// The blend is applied on top of the plain gradient built by the base; the returned
			// brush belongs to the caller.
			var brush = this.ToBaseGradientBrush();

			if (this.Blend != null && this.Blend.Factors != null)
			{
				var blend = new System.Drawing.Drawing2D.Blend();
				blend.Factors = this.Blend.Factors;
				blend.Positions = this.Blend.Positions;
				brush.Blend = blend;
			}
			return brush;
		}
	}
}
