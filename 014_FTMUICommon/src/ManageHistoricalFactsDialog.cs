using System;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared;

namespace FTM.UI.Common
{
	/// <summary>
	/// Edit > Manage historical events: the events of the historical facts file that the timelines
	/// show, listed by title, category, date and place, with add, edit and delete. The presenter is
	/// built when the dialog is added to a work item's items.
	/// </summary>
	public class ManageHistoricalFactsDialog : Form, IManageHistoricalFactsDialog
	{
		private ManageHistoricalFactsDialogPresenter _presenter;
		private ListView lstEvents;
		private Button btnAdd;
		private Button btnEdit;
		private Button btnDelete;
		private Button btnClose;
		private int _sortColumn;
		private bool _sortReverse;

		public ManageHistoricalFactsDialog()
		{
			InitializeComponent();
		}

		[CreateNew]
		public ManageHistoricalFactsDialogPresenter Presenter
		{
			set
			{
				_presenter = value;
				_presenter.View = this;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			FillList(-1);
		}

		/// <summary>
		/// Lists the presenter's events in its order and selects the row at index.
		/// </summary>
		private void FillList(int index)
		{
			lstEvents.BeginUpdate();
			lstEvents.Items.Clear();
			foreach (HistoricalFact fact in _presenter.Events)
			{
				ListViewItem item = lstEvents.Items.Add(fact.Title);
				item.SubItems.Add(fact.Category);
				item.SubItems.Add(fact.Date == null ? string.Empty : fact.Date.ToString());
				item.SubItems.Add(fact.Place == null || fact.Place.Name == null ? string.Empty : fact.Place.Name.ToString());
			}
			lstEvents.EndUpdate();
			if (index >= 0 && index < lstEvents.Items.Count)
			{
				lstEvents.Items[index].Selected = true;
				lstEvents.Items[index].EnsureVisible();
			}
			lstEvents_SelectedIndexChanged(this, EventArgs.Empty);
		}

		private int SelectedIndex
		{
			get { return lstEvents.SelectedIndices.Count > 0 ? lstEvents.SelectedIndices[0] : -1; }
		}

		private void lstEvents_SelectedIndexChanged(object sender, EventArgs e)
		{
			btnEdit.Enabled = btnDelete.Enabled = SelectedIndex >= 0;
		}

		private void lstEvents_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// A second click on the same column reverses the order.
			_sortReverse = (e.Column == _sortColumn) && !_sortReverse;
			_sortColumn = e.Column;
			_presenter.SortList(_sortColumn, _sortReverse);
			FillList(-1);
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			using (AddEditHistoricalFact dialog = _presenter.GetAddEditFactForm())
			{
				if (dialog.ShowDialog(this) == DialogResult.OK)
					FillList(_presenter.AddEvent(dialog.Fact));
			}
		}

		private void btnEdit_Click(object sender, EventArgs e)
		{
			int index = SelectedIndex;
			if (index < 0)
				return;
			using (AddEditHistoricalFact dialog = _presenter.GetAddEditFactForm())
			{
				dialog.Fact = (HistoricalFact)_presenter.Events[index];
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					_presenter.UpdateEvent(index, dialog.Fact);
					FillList(index);
				}
			}
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			int index = SelectedIndex;
			if (index < 0)
				return;
			if (MessageBox.Show(this, GlobalStrings.AreYouSureYouWantToDeleteTheSelectedHistoricalEvent, GlobalStrings.DeleteHistoricalEvent,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				_presenter.DeleteEvent(index);
				FillList(Math.Min(index, _presenter.Events.Count - 1));
			}
		}

		private void InitializeComponent()
		{
			this.lstEvents = new ListView();
			this.btnAdd = new Button();
			this.btnEdit = new Button();
			this.btnDelete = new Button();
			this.btnClose = new Button();
			this.SuspendLayout();

			this.lstEvents.Name = "lstEvents";
			this.lstEvents.View = View.Details;
			this.lstEvents.FullRowSelect = true;
			this.lstEvents.HideSelection = false;
			this.lstEvents.MultiSelect = false;
			this.lstEvents.Location = new Point(8, 8);
			this.lstEvents.Size = new Size(520, 360);
			this.lstEvents.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lstEvents.Columns.Add(GlobalStrings.Name, 200);
			this.lstEvents.Columns.Add(GlobalStrings.Category, 110);
			this.lstEvents.Columns.Add(GlobalStrings.Date, 90);
			this.lstEvents.Columns.Add(GlobalStrings.Place, 110);
			this.lstEvents.SelectedIndexChanged += new EventHandler(this.lstEvents_SelectedIndexChanged);
			this.lstEvents.ColumnClick += new ColumnClickEventHandler(this.lstEvents_ColumnClick);
			this.lstEvents.DoubleClick += new EventHandler(this.btnEdit_Click);

			Button[] buttons = { this.btnAdd, this.btnEdit, this.btnDelete, this.btnClose };
			string[] names = { "btnAdd", "btnEdit", "btnDelete", "btnClose" };
			string[] texts = { GlobalStrings.Add, GlobalStrings.Edit, GlobalStrings.Delete, GlobalStrings.Close };
			for (int i = 0; i < buttons.Length; i++)
			{
				buttons[i].Name = names[i];
				buttons[i].Text = texts[i];
				buttons[i].Location = new Point(536, 8 + i * 30);
				buttons[i].Size = new Size(90, 23);
				buttons[i].Anchor = AnchorStyles.Top | AnchorStyles.Right;
				this.Controls.Add(buttons[i]);
			}
			this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
			this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
			this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
			this.btnClose.DialogResult = DialogResult.Cancel;

			this.Controls.Add(this.lstEvents);
			this.CancelButton = this.btnClose;
			this.ClientSize = new Size(634, 376);
			this.MinimumSize = new Size(480, 300);
			this.FormBorderStyle = FormBorderStyle.Sizable;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Name = "ManageHistoricalFactsDialog";
			this.Text = GlobalStrings.Manage;
			this.ResumeLayout(false);
		}
	}
}
