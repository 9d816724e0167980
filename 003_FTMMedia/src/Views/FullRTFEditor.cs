using System;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views
{
	/// <summary>
	/// The story editor: a rich-text box holding the story's RTF text, into which the story
	/// options insert their items (TxTextInsertExternalItem).
	/// </summary>
	internal class FullRTFEditor : UserControl
	{
		private readonly RichTextBox _textBox;
		private readonly WorkItem _workItem;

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
			_workItem = workItem;
			workItem.EventTopics["TxTextInsertExternalItem"].AddSubscription(this, nameof(InsertItem), workItem, ThreadOption.UserInterface);
		}

		/// <summary>
		/// The story as RTF.
		/// </summary>
		public string Rtf => _textBox.Rtf;

		/// <summary>
		/// Writes the item (one part or an array of parts) at the caret: text as it is, a fact as
		/// its value in the part's format; other parts (kinship words, list marks) are left out.
		/// </summary>
		public void InsertItem(object sender, EventArgs<object> e)
		{
			var parts = e.Data as FormattableDataObject[] ?? (e.Data is FormattableDataObject part ? new[] { part } : new FormattableDataObject[0]);
			var text = new StringBuilder();
			IDataService dataService = _workItem.Services.Get<IDataService>();
			foreach (FormattableDataObject o in parts)
			{
				if (o.DataItem is string s)
				{
					// Text after a sentence's end starts one space on, unless it opens with punctuation
					// or a new line.
					bool spaced = text.Length > 0 && (text[text.Length - 1] == '.' || text[text.Length - 1] == ')')
						&& !s.StartsWith(",") && !s.StartsWith(")") && !s.StartsWith(".") && !s.StartsWith("\n");
					text.Append(spaced ? " " + s.TrimStart(' ') : s);
				}
				else if (o.DataItem is InsertableDataItem item && item.ObjectType == SmartStoryObjectType.Fact && dataService.Facts.Get((FactID)item.ObjectId) is IFormattable fact)
					text.Append(fact.ToString(item.FormatString, item.FormatProvider));
			}
			_textBox.SelectedText = text.ToString();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_workItem.EventTopics["TxTextInsertExternalItem"].RemoveSubscription(this, nameof(InsertItem));
			base.Dispose(disposing);
		}
	}
}
