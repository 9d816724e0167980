using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
	/// <summary>
	/// Adds or edits one historical event: its name, category, date, place and description. The
	/// event is built by the fact service agent that keeps the events, so it reads back as the
	/// events read from the historical facts file.
	/// </summary>
	public class AddEditHistoricalFact : Form
	{
		private FactServiceAgent _fsa;
		private HistoricalFact _fact;
		private TextBox txtTitle;
		private ComboBox cbxCategory;
		private TextBox txtDate;
		private TextBox txtPlace;
		private TextBox txtDescription;
		private Button btnOK;
		private Button btnCancel;

		public AddEditHistoricalFact(FactServiceAgent fsa)
		{
			_fsa = fsa;
			InitializeComponent();
			foreach (EventCategory category in _fsa.GetCategories().OrderBy(c => c.title))
				cbxCategory.Items.Add(category.title);
			if (cbxCategory.Items.Count > 0)
				cbxCategory.SelectedIndex = 0;
		}

		/// <summary>
		/// The event being edited (null when adding); after OK, the event as entered.
		/// </summary>
		public HistoricalFact Fact
		{
			get { return _fact; }
			set
			{
				_fact = value;
				Text = GlobalStrings.Edit;
				txtTitle.Text = value.Title;
				cbxCategory.Text = value.Category;
				txtDate.Text = value.Date == null ? string.Empty : value.Date.ToString();
				txtPlace.Text = value.Place == null || value.Place.Name == null ? string.Empty : value.Place.Name.ToString();
				txtDescription.Text = value.Text;
			}
		}

		private void Input_TextChanged(object sender, EventArgs e)
		{
			btnOK.Enabled = txtTitle.Text.Trim().Length > 0 && cbxCategory.Text.Trim().Length > 0;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			string title = txtTitle.Text.Trim();
			// Events are kept by name, so a name may be used by one event only.
			if ((_fact == null || _fact.Title != title) && _fsa.GetHistoricalFacts().Cast<HistoricalFact>().Any(f => f.Title == title))
			{
				MessageBox.Show(this, GlobalStrings.EventTitleAlreadyExists, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				DialogResult = DialogResult.None;
				return;
			}
			IDate date = null;
			try
			{
				date = new DateAuthority().ParseDate(txtDate.Text);
			}
			catch (DateParseException)
			{
			}
			if (date == null)
			{
				MessageBox.Show(this, GlobalStrings.EventDateIsNotValid, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				DialogResult = DialogResult.None;
				return;
			}

			tHistoricalFact entry = new tHistoricalFact();
			entry.title = title;
			entry.category = cbxCategory.Text.Split(',');
			entry.text = txtDescription.Text;
			entry.date = new tDate { text = new tDateText { Value = txtDate.Text } };
			if (txtPlace.Text.Trim().Length > 0)
				entry.place = new tPlace { name = new tPlaceName { text = new PlaceName(txtPlace.Text.Trim()).EncodePlaceName() } };
			_fact = (HistoricalFact)_fsa.SvcHistoricalFactToClientFact(entry);
		}

		private void InitializeComponent()
		{
			this.txtTitle = new TextBox();
			this.cbxCategory = new ComboBox();
			this.txtDate = new TextBox();
			this.txtPlace = new TextBox();
			this.txtDescription = new TextBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.SuspendLayout();

			Control[] inputs = { this.txtTitle, this.cbxCategory, this.txtDate, this.txtPlace, this.txtDescription };
			string[] names = { "txtTitle", "cbxCategory", "txtDate", "txtPlace", "txtDescription" };
			string[] labels = { GlobalStrings.Name, GlobalStrings.Category, GlobalStrings.LblEventDate, GlobalStrings.LblEventLocation, GlobalStrings.LblEventDescription };
			for (int i = 0; i < inputs.Length; i++)
			{
				Label label = new Label();
				label.Text = labels[i];
				label.Location = new Point(8, 11 + i * 28);
				label.Size = new Size(110, 20);
				inputs[i].Name = names[i];
				inputs[i].Location = new Point(120, 8 + i * 28);
				inputs[i].Size = new Size(300, 20);
				inputs[i].TextChanged += new EventHandler(this.Input_TextChanged);
				this.Controls.Add(label);
				this.Controls.Add(inputs[i]);
			}
			this.txtDescription.Multiline = true;
			this.txtDescription.Size = new Size(300, 80);

			this.btnOK.Name = "btnOK";
			this.btnOK.Text = GlobalStrings.OK;
			this.btnOK.Location = new Point(234, 208);
			this.btnOK.Size = new Size(90, 23);
			this.btnOK.DialogResult = DialogResult.OK;
			this.btnOK.Enabled = false;
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Text = GlobalStrings.Cancel;
			this.btnCancel.Location = new Point(330, 208);
			this.btnCancel.Size = new Size(90, 23);
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);

			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(428, 240);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Name = "AddEditHistoricalFact";
			this.Text = GlobalStrings.Add;
			this.ResumeLayout(false);
		}
	}
}
