using System;
using System.Threading;
using System.Windows.Forms;
using FTM.Shared;
using FTM.Shared.Controls.FullTextEditor;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared.Interfaces;
using TXTextControl;

namespace FTM.Media.Views
{
	/// <summary>
	/// The story editor: a text control holding the story's RTF text, into which the story
	/// options insert their items (TxTextInsertExternalItem) as the text-field helper writes them.
	/// </summary>
	internal class FullRTFEditor : UserControl
	{
		private readonly TextControl _textBox;
		private readonly WorkItem _workItem;
		private readonly SmartStoryTextFieldHelper _fields = new SmartStoryTextFieldHelper();

		/// <summary>
		/// The story text given (RTF, empty for a new story) is loaded unless the dialog was closed
		/// meanwhile.
		/// </summary>
		public FullRTFEditor(string content, WorkItem workItem, CancellationToken ct)
		{
			_textBox = new TextControl { Name = "richTextBox", Dock = DockStyle.Fill };
			Controls.Add(_textBox);
			if (!ct.IsCancellationRequested && !string.IsNullOrEmpty(content))
			{
				_textBox.Load(content, StringStreamType.RichTextFormat);
			}
			_workItem = workItem;
			workItem.EventTopics["TxTextInsertExternalItem"].AddSubscription(this, nameof(InsertItem), workItem, ThreadOption.UserInterface);
		}

		/// <summary>
		/// The story as RTF.
		/// </summary>
		public string Rtf
		{
			get
			{
				_textBox.Save(out string rtf, StringStreamType.RichTextFormat);
				return rtf;
			}
		}

		/// <summary>
		/// Writes the item (one part, or an array of parts written as one block) at the caret,
		/// each part as the text-field helper writes it, then the list of the sources cited.
		/// </summary>
		public void InsertItem(object sender, EventArgs<object> e)
		{
			var parts = e.Data as FormattableDataObject[] ?? (e.Data is FormattableDataObject part ? new[] { part } : new FormattableDataObject[0]);
			IDataService dataService = _workItem.Services.Get<IDataService>();
			foreach (FormattableDataObject o in parts)
				_fields.InsertObject(_textBox, dataService, o, parts.Length > 1);
			_fields.ReloadDocumentCitations(_textBox, dataService);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_workItem.EventTopics["TxTextInsertExternalItem"].RemoveSubscription(this, nameof(InsertItem));
			base.Dispose(disposing);
		}
	}
}
