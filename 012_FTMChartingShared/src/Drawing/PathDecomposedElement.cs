namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// Summary description for PathDecomposedElement.
	/// </summary>
	public abstract class PathDecomposedElement
	{
		/// <summary>
		/// Protected, so only derived record types can be created.
		/// </summary>
		protected PathDecomposedElement() {}
	}
}
