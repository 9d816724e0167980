using System;
using System.Drawing;
using System.Linq;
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
	/// options insert their items (TxTextInsertExternalItem, or dropped from their panels) as the
	/// text-field helper writes them.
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
			_textBox = new TextControl { Name = "richTextBox", Dock = DockStyle.Fill, AllowDrop = true };
			_textBox.DragEnter += TextBox_DragEnter;
			_textBox.DragDrop += TextBox_DragDrop;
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

		private void TextBox_DragEnter(object sender, DragEventArgs e)
		{
			e.Effect = DroppedItem(e.Data) != null ? DragDropEffects.Copy : DragDropEffects.None;
		}

		/// <summary>
		/// Writes the item dropped where it is dropped, as the insert button writes it.
		/// </summary>
		private void TextBox_DragDrop(object sender, DragEventArgs e)
		{
			object item = DroppedItem(e.Data);
			if (item == null)
				return;
			_textBox.Select(_textBox.GetCharIndexFromPosition(_textBox.PointToClient(new Point(e.X, e.Y))), 0);
			InsertItem(this, new EventArgs<object>(item));
		}

		/// <summary>
		/// The item a panel drags (one part or an array of parts), or the media of the tree whose
		/// files the media panel's list drags; null for anything else.
		/// </summary>
		private object DroppedItem(IDataObject data)
		{
			if (data.GetDataPresent(typeof(FormattableDataObject)))
				return data.GetData(typeof(FormattableDataObject));
			if (data.GetDataPresent(typeof(FormattableDataObject[])))
				return data.GetData(typeof(FormattableDataObject[]));
			var files = data.GetData(DataFormats.FileDrop) as string[];
			var media = files?.Select(file => _workItem.Services.Get<IDataService>().Media.GetMediaByFileName(file, true))
				.Where(m => m != null).Select(m => new FormattableDataObject(m)).ToArray();
			return media?.Length > 0 ? media : null;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				_workItem.EventTopics["TxTextInsertExternalItem"].RemoveSubscription(this, nameof(InsertItem));
			base.Dispose(disposing);
		}
	}
}
