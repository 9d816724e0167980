using System;
using System.Linq;
using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.Media.Views
{
	/// <summary>
	/// Find missing media: lists the media items whose files are missing; Find searches the
	/// computer for the selected ones, Update takes the ticked files found, Close leaves.
	/// </summary>
	internal class RestoreMediaDialog : Form, IRestoreMediaDialog
	{
		private RestoreMediaDialogPresenter _presenter;
		private MissingMediaItemCollection _items;
		private readonly ListView _list;

		public RestoreMediaDialog()
		{
			Text = FTM.Media.Properties.Resources.MissingMediaTitle;
			_list = new ListView { Name = "listViewMissing", Dock = DockStyle.Fill, View = View.Details, CheckBoxes = true, FullRowSelect = true };
			_list.Columns.Add(GlobalStrings.Name, 200);
			_list.Columns.Add(GlobalStrings.File, 300);
			_list.ItemChecked += (s, e) => ((MissingMediaItem)e.Item.Tag).ItemChecked = e.Item.Checked;
			_list.SelectedIndexChanged += (s, e) =>
			{
				foreach (ListViewItem row in _list.Items)
					((MissingMediaItem)row.Tag).Selected = row.Selected;
			};
			var find = new Button { Name = "btnFind", Text = GlobalStrings.Find, Dock = DockStyle.Right };
			find.Click += (s, e) => _presenter.FindMediaItems();
			var update = new Button { Name = "btnUpdate", Text = GlobalStrings.OK, Dock = DockStyle.Right };
			update.Click += Update_Click;
			var close = new Button { Name = "btnClose", Text = GlobalStrings.Close, Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
			var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30 };
			buttons.Controls.Add(close);
			buttons.Controls.Add(update);
			buttons.Controls.Add(find);
			Controls.Add(_list);
			Controls.Add(buttons);
			CancelButton = close;
		}

		[CreateNew]
		public RestoreMediaDialogPresenter Presenter
		{
			set
			{
				_presenter = value;
				_presenter.View = this;
			}
		}

		public MissingMediaItemCollection ItemCollection
		{
			get { return _items; }
			set
			{
				_items = value;
				_list.Items.Clear();
				foreach (MissingMediaItem item in value)
				{
					_list.Items.Add(new ListViewItem(new[] { item.File.Name, item.File.DirectoryName }) { Tag = item, Checked = item.ItemChecked });
				}
			}
		}

		public bool SearchCancelled { get; private set; }

		public void UpdateItemStatus(MissingMediaItem mediaItem)
		{
			var row = Row(mediaItem);
			if (row != null)
			{
				row.SubItems[1].Text = mediaItem.File.DirectoryName;
				row.Checked = mediaItem.ItemChecked;
			}
		}

		public void RemoveItem(MissingMediaItem mediaItem)
		{
			if (InvokeRequired)
			{
				Invoke(new Action(() => RemoveItem(mediaItem)));
				return;
			}
			_items.Remove(mediaItem);
			Row(mediaItem)?.Remove();
		}

		private ListViewItem Row(MissingMediaItem mediaItem)
		{
			return _list.Items.Cast<ListViewItem>().FirstOrDefault(row => row.Tag == mediaItem);
		}

		private void Update_Click(object sender, EventArgs e)
		{
			var task = _presenter.UpdateMissingMediaTask(null);
			task.RunSynchronously();
			if (_items.Count == 0)
			{
				_presenter.CloseDialog();
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			SearchCancelled = true;
			_presenter.CancelSearch();
			_presenter.CancelUpdateMissingMediaAsunc();
			base.OnFormClosing(e);
		}
	}
}
