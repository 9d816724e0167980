/*
 * Names a coordinate axis, X or Y, so one can be chosen.
 */
namespace FTM.UI.PublishModule.Views.Controls
{
	public enum Coords
	{
		X,
		Y
	}
}
