using System.Windows;

namespace FTM.Media.Views
{
	/// <summary>
	/// The dimming type for AW Icon Buttons 
	/// </summary>
	public enum SpotDimmingType
	{
		/// <summary>
		/// None is 0 and is the default. The rest describe the spot's position in a sequence.
		/// </summary>
		None,
		FirstSpot,
		MiddleSpot,
		LastSpot,
		SingleSpot
	}
}
