using System.ComponentModel;
using System.Windows.Forms;

namespace FTM.Shared.UI.Controls.Buttons
{
	/// <summary>
	/// The dialogs' push button. UseWithOKBGImage marks the button that takes the OK (accepting)
	/// background art; the others take the plain one.
	/// </summary>
	public class FTMBaseButton : Button
	{
		[DefaultValue(false)]
		public bool UseWithOKBGImage { get; set; }
	}
}
