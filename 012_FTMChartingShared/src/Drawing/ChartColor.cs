namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// Represents a color in the ARGB format.
	/// </summary>
	/// <remarks>
	/// This is a cross-platform equivalent to <see cref="System.Drawing.Color" />.
	/// It is a direct thunk over <see cref="System.Drawing.Color" /> on .NET,
	/// but it is a custom (self-contianed) implementation on Windows Phone.
	/// </remarks>
	public struct ChartColor
	{
		/// <summary>
		/// Gets the alpha channel value.
		/// </summary>
		public readonly byte A;

		/// <summary>
		/// Gets the red channel value.
		/// </summary>
		public readonly byte R;

		/// <summary>
		/// Gets the green channel value.
		/// </summary>
		public readonly byte G;

		/// <summary>
		/// Gets the blue channel value.
		/// </summary>
		public readonly byte B;

		/// <summary>
		/// Converts the provided System.Drawing.Color value to
		/// an instance of ChartColor.
		/// </summary>
		/// <param name="c">System.Drawing.Color value to convert.</param>
		public ChartColor(System.Drawing.Color c)
		{
			// Only the four channel bytes are kept; whether the colour was a named or known one is
			// not carried over, and converting back with FromArgb gives an unnamed colour.
			this.A = c.A;
			this.R = c.R;
			this.G = c.G;
			this.B = c.B;
		}
	}
}
