namespace FTM.Data
{
	public sealed partial class DataManager
	{
		/// <summary>
		/// True while a dialog that edits the tree in steps (media viewer, sticky notes) has
		/// suspended the main window's periodic save of pending changes.
		/// </summary>
		public bool IsSuspendAutoSaveAllChanges { get; private set; }

		public void SuspendAutoSaveAllChanges()
		{
			IsSuspendAutoSaveAllChanges = true;
		}

		public void ResumeAutoSaveAllChanges()
		{
			IsSuspendAutoSaveAllChanges = false;
		}
	}
}
