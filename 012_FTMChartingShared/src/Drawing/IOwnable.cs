namespace FTM.Charting.Shared.Drawing
{
	/// <summary>
	/// An object that knows which containers (sacks, views) hold it.
	/// </summary>
	public interface IOwnable
	{
		void AddOwner( object owner );
		void RemoveOwner( object owner );
		bool IsOwnedBy( object owner );
		object GetOwner();
	}

	/// <summary>
	/// Extra drawing hooked onto a gadget's draw pass (see BaseGadget.SetDrawer).
	/// </summary>
	public delegate void Drawer( object sender, DrawableEventArgs eventArgs );
}
