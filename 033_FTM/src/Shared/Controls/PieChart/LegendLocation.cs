namespace FTM.Shared.Controls.PieChart
{
	/// <summary>
	/// Legend locations
	/// </summary>
	public enum LegendLocation
	{
		/// <summary>
		/// Won't show the legend
		/// </summary>
		None,
		/// <summary>
		/// The legend will stick to top
		/// </summary>
		Top,
		/// <summary>
		/// The legend will stick to bottom
		/// </summary>
		Bottom,
		/// <summary>
		/// The legend will stick to left
		/// </summary>
		Left,
		/// <summary>
		/// The legend will stick to right
		/// </summary>
		Right
	}
}
