using Microsoft.Practices.SmartClient;

namespace FTM.UI.Common
{
	/// <summary>
	/// Summary description for ProgramSettingsController.
	/// </summary>
	public class ProgramSettingsController:Microsoft.Practices.SmartClient.Library.WorkItemController
	{
		ProgramSettingsView _programSettings=null;

		/// <summary>
		/// Set by the Preferences command when the TreeVault tab was asked for. No part holds that
		/// tab, so the window opens on its first tab.
		/// </summary>
		public bool ActivateTreeVault { get; set; }

		/// <summary>
		/// Brings an open Preferences window to the front.
		/// </summary>
		public void ActivateView()
		{
			if(_programSettings!=null)
				_programSettings.ActivateView();
		}
		
		public override void Run()
		{
			// The view is created once per controller and reused on later runs.
			if(_programSettings==null)
				_programSettings=WorkItem.Items.AddNew<ProgramSettingsView>();
			try
			{
				WorkItem.Workspaces["ModalWindows"].Show(_programSettings);
			}
			finally
			{
				// The work item is terminated whether or not showing the dialog fails, so each run
				// ends its work item.
				WorkItem.Terminate();
			}
		}
	}
}
