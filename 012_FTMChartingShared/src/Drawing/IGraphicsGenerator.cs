using System.Drawing;

namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// Makes Graphics objects for measuring or drawing outside a paint event; the caller disposes them.
	/// </summary>
	public interface IGraphicsGenerator
	{
		Graphics CreateGraphics();
		Graphics CreateAndSetupGraphics();
	}
}
