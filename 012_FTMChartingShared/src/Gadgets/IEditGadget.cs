namespace FTM.Charting.Shared.Gadgets
{
	/// <summary>
	/// A view that edits a gadget the user acts on (passed as the SENDER of an action).
	/// </summary>
	public interface IEditGadget
	{
		void EditGadget( IGadget gadget );
	}
}
