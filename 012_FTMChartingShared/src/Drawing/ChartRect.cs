namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// Represents a rectangle which is a cross-platform equivalent of
	/// <see cref="System.Drawing.RectangleF" />.
	/// </summary>
	/// <remarks>
	/// It is a direct thunk over <see cref="System.Drawing.RectangleF" /> on .NET,
	/// but it is a custom (self-contianed) implementation on Windows Phone.
	/// </remarks>
	public struct ChartRect
	{
		/// <summary>
		/// Gets the x-coordinate of the upper-left corner of the rectangle.
		/// </summary>
		public readonly float X;

		/// <summary>
		/// Gets the y-coordinate of the upper-left corner of the rectangle.
		/// </summary>
		public readonly float Y;

		/// <summary>
		/// Gets the width of the rectangle, in pixels.
		/// </summary>
		public readonly float Width;

		/// <summary>
		/// Gets the height of the rectangle, in pixels.
		/// </summary>
		public readonly float Height;

		/// <summary>
		/// Converts the value of System.Drawing.RectangleF to an instance
		/// of ChartRect value.
		/// </summary>
		/// <param name="r">Value of type System.Drawing.RectangleF to convert.</param>
		public ChartRect(System.Drawing.RectangleF r)
		{
			// A field-by-field copy with no normalisation: negative or zero sizes pass through
			// unchanged, and later changes to r are not seen.
			this.X = r.X;
			this.Y = r.Y;
			this.Width = r.Width;
			this.Height = r.Height;
		}
	}
}
