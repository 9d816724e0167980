using System.Windows.Forms;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
	/// <summary>
	/// Asks how names are to be capitalised and converts the names of everyone in the tree.
	/// </summary>
	public class ConvertNameCaseDialogController : WorkItemController
	{
		public override void Run()
		{
			try
			{
				using (ConvertNameCaseDialog dialog = new ConvertNameCaseDialog())
				{
					if (dialog.ShowDialog(Form.ActiveForm) != DialogResult.OK)
						return;

					var people = WorkItem.Services.Get<IDataService>(true).People.GetAll();
					if (dialog.MixedCase)
						ConvertAllNamesToMixedCase.ConvertToMixedCase(people);
					else
						ConvertAllNamesToMixedCase.ConvertToLastCaps(people);
				}
			}
			finally
			{
				WorkItem.Terminate();
			}
		}
	}
}
