using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.Common
{
	/// <summary>
	/// Runs the Soundex calculator as a modal dialog, started with the surname given to
	/// InitSoundexController (the selected person's), if any.
	/// </summary>
	public class SoundexCalculatorDialogController : WorkItemController
	{
		string _lastName;

		public void InitSoundexController(string lastName)
		{
			_lastName = lastName;
		}

		public override void Run()
		{
			SoundexCalculatorDialog dialog = WorkItem.Items.AddNew<SoundexCalculatorDialog>();
			dialog.Surname = _lastName;
			try
			{
				WorkItem.Workspaces["ModalWindows"].Show(dialog);
			}
			finally
			{
				WorkItem.Terminate();
			}
		}
	}
}
