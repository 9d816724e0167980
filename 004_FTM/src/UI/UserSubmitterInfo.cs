using System.Windows.Forms;
using FTM.Shared;

namespace FTM
{
    /// <summary>
    /// The Tools > User Information dialog: edits the tree's submitter (name, address, telephone,
    /// e-mail). UserInfoInit fills the boxes from the stored info; after OK, UserInfoSave puts the
    /// boxes into Info.
    /// </summary>
    public class UserSubmitterInfo : Form
    {
        private readonly TextBox _firstName = new TextBox(), _middleName = new TextBox(), _lastName = new TextBox(),
            _address = new TextBox(), _addressLine2 = new TextBox(), _city = new TextBox(), _state = new TextBox(),
            _postalCode = new TextBox(), _country = new TextBox(), _telephone = new TextBox(), _email = new TextBox();

        public UserSubmitterInfo()
        {
            Text = "User Information";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            void Row(string label, Control box)
            {
                table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
                box.Width = 260;
                table.Controls.Add(box);
            }
            Row("First name", _firstName); Row("Middle name", _middleName); Row("Last name", _lastName);
            Row("Address", _address); Row("Address line 2", _addressLine2); Row("City", _city); Row("State", _state);
            Row("Postal code", _postalCode); Row("Country", _country); Row("Telephone", _telephone); Row("E-mail", _email);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            table.Controls.Add(buttons);
            table.SetColumnSpan(buttons, 2);
            Controls.Add(table);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// The submitter as last saved by UserInfoSave (or as given to UserInfoInit).
        /// </summary>
        public SubmitterInfo Info { get; private set; }

        public void UserInfoInit(SubmitterInfo info)
        {
            Info = info ?? new SubmitterInfo();
            _firstName.Text = Info.FirstName; _middleName.Text = Info.MiddleName; _lastName.Text = Info.LastName;
            _address.Text = Info.Address; _addressLine2.Text = Info.AddressLine2; _city.Text = Info.City;
            _state.Text = Info.State; _postalCode.Text = Info.PostalCode; _country.Text = Info.Country;
            _telephone.Text = Info.Telephone; _email.Text = Info.Email;
        }

        public void UserInfoSave()
        {
            Info = new SubmitterInfo
            {
                FirstName = _firstName.Text, MiddleName = _middleName.Text, LastName = _lastName.Text,
                Address = _address.Text, AddressLine2 = _addressLine2.Text, City = _city.Text, State = _state.Text,
                PostalCode = _postalCode.Text, Country = _country.Text, Telephone = _telephone.Text, Email = _email.Text
            };
        }
    }
}
