using System;
using System.Linq;
using System.Windows.Forms;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Sources.Views.SourceEditor
{
    /// <summary>
    /// Adds or edits a citation: its source is one of the tree's sources, or a new one whose title
    /// the chosen template's fields make; the citation detail and text belong to the citation.
    /// </summary>
    public class AddEditSourceDialog : Form
    {
        private readonly ComboBox _sourceComboBox;
        private readonly SourceEditorView _sourceEditor;
        private readonly TextBox _detailTextBox;
        private readonly TextBox _textTextBox;

        public AddEditSourceDialog(IDataService dataService, string objectName, string factName)
        {
            Text = string.IsNullOrEmpty(factName) ? GlobalStrings.SourceCitation : GlobalStrings.SourceCitation + " - " + objectName + ", " + factName;
            Width = 520;
            Height = 560;
            StartPosition = FormStartPosition.CenterParent;

            _sourceComboBox = new ComboBox { Name = "sourceComboBox", Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
            _sourceComboBox.Items.Add(GlobalStrings.TitleOfSource);
            foreach (IMasterSource master in dataService.MasterSources.GetAll())
            {
                _sourceComboBox.Items.Add(master);
            }
            _sourceEditor = new SourceEditorView { Name = "sourceEditor", Dock = DockStyle.Fill };
            _sourceComboBox.SelectedIndexChanged += (sender, e) => _sourceEditor.Enabled = MasterSource == null;

            _detailTextBox = new TextBox { Name = "detailTextBox", Dock = DockStyle.Top };
            _textTextBox = new TextBox { Name = "textTextBox", Dock = DockStyle.Top, Multiline = true, Height = 60 };

            Button okButton = new Button { Name = "okButton", Text = GlobalStrings.OK, DialogResult = DialogResult.None };
            Button cancelButton = new Button { Name = "cancelButton", Text = GlobalStrings.Cancel, DialogResult = DialogResult.Cancel };
            okButton.Click += OnOk;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;

            Controls.Add(_sourceEditor);
            Controls.Add(_sourceComboBox);
            Controls.Add(new Label { Text = GlobalStrings.SourceLabel, Dock = DockStyle.Top });
            Controls.Add(_textTextBox);
            Controls.Add(new Label { Text = GlobalStrings.CitationTextLabel, Dock = DockStyle.Top });
            Controls.Add(_detailTextBox);
            Controls.Add(new Label { Text = GlobalStrings.CitationDetailLabel, Dock = DockStyle.Top });
            Controls.Add(buttons);
            _sourceComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// The chosen source, or null for a new source made from the template.
        /// </summary>
        public IMasterSource MasterSource
        {
            get { return _sourceComboBox.SelectedItem as IMasterSource; }
            set { _sourceComboBox.SelectedItem = value == null ? null : _sourceComboBox.Items.OfType<IMasterSource>().FirstOrDefault(m => m.ID == value.ID); }
        }

        public SourceEditorView SourceEditor
        {
            get { return _sourceEditor; }
        }

        public string CitationDetail
        {
            get { return _detailTextBox.Text; }
            set { _detailTextBox.Text = value; }
        }

        public string CitationText
        {
            get { return _textTextBox.Text; }
            set { _textTextBox.Text = value; }
        }

        /// <summary>
        /// A new source needs a title: with no template field filled in the dialog stays open.
        /// </summary>
        private void OnOk(object sender, EventArgs e)
        {
            if (MasterSource == null && string.IsNullOrWhiteSpace(_sourceEditor.Title))
            {
                MessageBox.Show(this, GlobalStrings.TitleCannotBeBlank, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
