using System;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Shared
{
    /// <summary>
    /// Sign-in prompt for a LoginViewModel: shows its title, description and logo, lets the user
    /// enter name and password, and writes them back to the model on OK (Cancelled on dismiss).
    /// </summary>
    public class LoginForm : Form
    {
        private readonly LoginViewModel _model;
        private readonly TextBox _userName = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox _password = new TextBox { Dock = DockStyle.Top, UseSystemPasswordChar = true };
        private readonly CheckBox _rememberPassword = new CheckBox { Dock = DockStyle.Top };

        public LoginForm(LoginViewModel model)
        {
            _model = model;
            Text = model.Title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(360, 230);

            _userName.Text = model.Username;
            _password.Text = model.Password;
            _rememberPassword.Checked = model.RememberPassword;
            _rememberPassword.Text = GlobalStrings.ResourceManager.GetString("RememberPassword") ?? "Remember password";

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;

            var description = new Label { Dock = DockStyle.Top, Height = 60, Text = model.IsRetry ? model.Description + Environment.NewLine + GlobalStrings.PasswordNotRecognized : model.Description };
            Controls.Add(buttons);
            Controls.Add(_rememberPassword);
            Controls.Add(_password);
            Controls.Add(_userName);
            Controls.Add(description);
            if (model.Logo != null)
            {
                Controls.Add(new PictureBox { Dock = DockStyle.Top, Image = model.Logo, SizeMode = PictureBoxSizeMode.Zoom, Height = 60 });
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                _model.Username = _userName.Text;
                _model.Password = _password.Text;
                _model.RememberPassword = _rememberPassword.Checked;
            }
            else
            {
                _model.Cancelled = true;
            }
            base.OnFormClosed(e);
        }
    }
}
