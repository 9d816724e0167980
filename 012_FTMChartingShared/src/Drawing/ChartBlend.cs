namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// Represents a blend in which one "factors" the colors of the background pixels
	/// rather than a simple mixing of the colors.
	/// </summary>
	/// <remarks>
	/// This is a cross-platform equivalent to <see cref="System.Drawing.Drawing2D.Blend" />.
	/// It is a direct thunk over <see cref="System.Drawing.Drawing2D.Blend" /> on .NET,
	/// but is not supported on Windows Phone.
	/// </remarks>
	public class ChartBlend
	{
		/// <summary>
		/// Gets the blend factors for this ChartBlend.
		/// </summary>
		public readonly float[] Factors;

		/// <summary>
		/// Gets the blend positions for this ChartBlend.
		/// </summary>
		public readonly float[] Positions;

		/// <summary>
		/// Converts the provided System.Drawing.Drawing2D.Blend to
		/// an instance of ChartBlend, copying its factors and positions.
		/// </summary>
		/// <param name="b">System.Drawing.Drawing2D.Blend to convert.</param>
		public ChartBlend(System.Drawing.Drawing2D.Blend b)
		{
			// The arrays are cloned so later edits to the source Blend do not alter this instance;
			// a null blend leaves both arrays null.
			this.Factors = b?.Factors.Clone() as float[];
			this.Positions = b?.Positions.Clone() as float[];
		}
	}
}
