namespace FTM.Charting.Shared.Drawing
{
	using System.Drawing;
	using System.Drawing.Drawing2D;

	/// <summary>
	/// Represents a brush with a shade series of colors the consumer can vary over time.
	/// </summary>
	public class ShadeChartBrush : GradientChartBrush
	{
		/// <summary>
		/// Initializes a new instance of the ShadeChartBrush class with
		/// the specified points and colors.
		/// </summary>
		/// <param name="bounds">The start rectangle.</param>
		/// <param name="startColor">Starting color. The brush uses this color on the start rectangle.</param>
		/// <param name="endColor">Ending color. The brush uses this color on the end rectangle.</param>
		public ShadeChartBrush(RectangleF bounds, System.Drawing.Color startColor, System.Drawing.Color endColor)
			: base(bounds, startColor, endColor)
		{
		}

		/// <summary>
		/// Fixed diagonal shading, from StartColor at the top-left of Bounds to EndColor at the
		/// bottom-right.
		/// </summary>
		public override Mode GradientMode
		{
			get { return Mode.ForwardDiagonal; }
		}
	}
}
