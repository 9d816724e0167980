using System.Windows.Forms;

namespace FTM.Media.Views
{
	/// <summary>
	/// The options tab of the story dialog.
	/// </summary>
	internal class StoryOptionsPanel : UserControl, IStoryOptionsPanel
	{
		public void InitView()
		{
		}
	}
}
