using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Sources
{
    /// <summary>
    /// Picks the person a source is linked to; the box above the list narrows it to the names
    /// containing the typed text.
    /// </summary>
    public class SourceLinkToPersonPlaceDialog : Form
    {
        private readonly IList<IPerson> _people;
        private readonly TextBox _findTextBox;
        private readonly ListBox _personListBox;

        public SourceLinkToPersonPlaceDialog(IList<IPerson> people)
        {
            _people = people;
            Text = GlobalStrings.SourceLinkToDialogTitle;
            Size = Settings.Default.SourceLinkToPersonPlaceDialogSize;
            StartPosition = FormStartPosition.CenterParent;
            _findTextBox = new TextBox { Name = "findTextBox", Dock = DockStyle.Top };
            _findTextBox.TextChanged += (sender, e) => FillList();
            _personListBox = new ListBox { Name = "personListBox", Dock = DockStyle.Fill, IntegralHeight = false };
            Button okButton = new Button { Name = "okButton", Text = GlobalStrings.OK, DialogResult = DialogResult.OK };
            Button cancelButton = new Button { Name = "cancelButton", Text = GlobalStrings.Cancel, DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            Controls.Add(_personListBox);
            Controls.Add(_findTextBox);
            Controls.Add(buttons);
            FormClosing += (sender, e) => Settings.Default.SourceLinkToPersonPlaceDialogSize = Size;
            FillList();
        }

        public IPerson Person
        {
            get { return _personListBox.SelectedItem as IPerson; }
        }

        private void FillList()
        {
            string find = _findTextBox.Text.Trim();
            _personListBox.BeginUpdate();
            _personListBox.Items.Clear();
            foreach (IPerson person in _people.Where(p => find.Length == 0 || p.ToString().IndexOf(find, StringComparison.CurrentCultureIgnoreCase) >= 0))
            {
                _personListBox.Items.Add(person);
            }
            _personListBox.EndUpdate();
            if (_personListBox.Items.Count > 0)
            {
                _personListBox.SelectedIndex = 0;
            }
        }
    }
}
