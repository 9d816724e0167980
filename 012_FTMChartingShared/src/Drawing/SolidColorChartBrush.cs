namespace FTM.Charting.Shared.Drawing
{
	using System.Drawing;

	/// <summary>
	/// Represents a brush with a solid color that the consumer can vary
	/// over time.
	/// </summary>
	public class SolidColorChartBrush : ChartBrush
	{
		/// <summary>
		/// Gets the color for this brush.
		/// </summary>
		public ChartColor Color { get; }

		/// <summary>
		/// Initializes a new instance of the SolidColorChartBrush class
		/// that has the specified System.Drawing.Color structure.
		/// </summary>
		/// <param name="c">System.Drawing.Color structure that represents the color of this System.Drawing.Brush.</param>
		public SolidColorChartBrush(System.Drawing.Color c)
		{
			this.Color = new ChartColor(c);
		}

		/// <summary>
		/// Converts the currently referenced SolidColorChartBrush into a System.Drawing.SolidBrush.
		/// This provides cross platform compatibility as the Octtree and its derivatives are depending on a
		/// .Net framework function SolidBrush;
		/// </summary>
		/// <returns>The converted SolidBrush</returns>
		public override System.Drawing.Brush ToSDBrush()
		{
			// Each call returns a new SolidBrush; the caller owns it and must dispose it.
			return new SolidBrush(System.Drawing.Color.FromArgb(this.Color.A, this.Color.R, this.Color.G, this.Color.B));
		}
	}
}
