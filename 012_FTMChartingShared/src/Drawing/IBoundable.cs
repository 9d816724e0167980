using System.Drawing;

namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// An object with a rectangular extent in chart space.
	/// </summary>
	public interface IBoundable
	{
		RectangleF Bounds { get; }
	}
}
