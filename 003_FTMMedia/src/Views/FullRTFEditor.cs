using System.Threading;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;

namespace FTM.Media.Views
{
	/// <summary>
	/// The story editor: a rich-text box holding the story's RTF text.
	/// </summary>
	internal class FullRTFEditor : UserControl
	{
		private readonly RichTextBox _textBox;

		/// <summary>
		/// The story text given (RTF, empty for a new story) is loaded unless the dialog was closed
		/// meanwhile.
		/// </summary>
		public FullRTFEditor(string content, WorkItem workItem, CancellationToken ct)
		{
			_textBox = new RichTextBox { Name = "richTextBox", Dock = DockStyle.Fill };
			Controls.Add(_textBox);
			if (!ct.IsCancellationRequested && !string.IsNullOrEmpty(content))
			{
				_textBox.Rtf = content;
			}
		}

		/// <summary>
		/// The story as RTF.
		/// </summary>
		public string Rtf => _textBox.Rtf;
	}
}
