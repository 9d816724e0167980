using System.Windows.Forms;

namespace FTM.Charting.Shared.Utilities
{
	/// <summary>
	/// A rich text box used off screen (on a report's worker thread) to build and read RTF: it makes
	/// its window handle at once, as the RTF properties need one and no form will make it.
	/// </summary>
	public class BackgroundWorkerRichTextBox : RichTextBox
	{
		public BackgroundWorkerRichTextBox()
		{
			CreateHandle();
		}
	}
}
