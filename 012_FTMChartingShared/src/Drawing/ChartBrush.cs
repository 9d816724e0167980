namespace FTM.Charting.Shared.Drawing
{
	using System.Drawing;
	using System.Drawing.Drawing2D;

	/// <summary>
	/// Represents a cross-platform way to define brushes.
	/// </summary>
	/// <remarks>
	/// The consumer should instantiate one of the children classes
	/// and pass it to the constructors that support it. After that
	/// all type-specific members should be ignored.
	/// </remarks>
	public abstract class ChartBrush
	{
		/// <summary>
		/// Initializes a new instance of the ChartBrush class.
		/// </summary>
		protected ChartBrush()
		{
		}

		/// <summary>
		/// Converts the current instance of ChartBrush to a <see cref="System.Drawing.Brush" /> instance.
		/// </summary>
		/// <returns>
		/// Returns an instance of <see cref="System.Drawing.Brush" /> that corresponds to the current ChartBrush.
		/// </returns>
		public abstract System.Drawing.Brush ToSDBrush();
	}
}
