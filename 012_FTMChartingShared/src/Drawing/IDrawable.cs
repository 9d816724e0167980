namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// Anything that draws itself onto the renderer carried by the event arguments.
	/// </summary>
	public interface IDrawable
	{
		void Draw( object sender, DrawableEventArgs eventArgs );
	}
}
