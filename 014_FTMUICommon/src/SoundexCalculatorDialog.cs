using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.SmartClient.Library.Workspaces;

namespace FTM.UI.Common
{
    /// <summary>
    /// Shows the Soundex code of a surname as it is typed; the surname can also be taken from a
    /// person picked in the tree.
    /// </summary>
    [ToolboxItem(false)]
    public class SoundexCalculatorDialog : UserControl, ISoundexCalculatorDialog, ISmartPartInfoProvider
    {
        private SoundexCalculatorDialogPresenter _presenter;
        private readonly Label lblDescription = new Label();
        private readonly Label lblSurname = new Label();
        private readonly TextBox txtSurname = new TextBox();
        private readonly Label lblCode = new Label();
        private readonly Button btnFindPerson = new Button();
        private readonly Button btnClose = new Button();

        public SoundexCalculatorDialog()
        {
            lblDescription.SetBounds(12, 12, 336, 40);
            lblDescription.Text = GlobalStrings.SoundexCalculatorDialogDescription;
            lblSurname.SetBounds(12, 60, 90, 20);
            lblSurname.Text = GlobalStrings.Surname;
            txtSurname.SetBounds(105, 58, 160, 20);
            txtSurname.Name = "txtSurname";
            txtSurname.TextChanged += (s, e) => lblCode.Text = Soundex(txtSurname.Text);
            btnFindPerson.SetBounds(273, 56, 75, 23);
            btnFindPerson.Text = GlobalStrings.FindPerson;
            btnFindPerson.Click += btnFindPerson_Click;
            lblCode.SetBounds(105, 88, 160, 24);
            lblCode.Name = "lblCode";
            lblCode.Font = new Font(Font.FontFamily, 12f, FontStyle.Bold);
            btnClose.SetBounds(273, 120, 75, 23);
            btnClose.Text = GlobalStrings.Close;
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Click += (s, e) => FindForm()?.Close();
            Controls.AddRange(new Control[] { lblDescription, lblSurname, txtSurname, btnFindPerson, lblCode, btnClose });
            Size = new Size(360, 155);
        }

        [CreateNew]
        public SoundexCalculatorDialogPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        public string Surname
        {
            get { return txtSurname.Text; }
            set { txtSurname.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// The American Soundex code: the first letter, then the digits of the following
        /// consonants (b f p v 1, c g j k q s x z 2, d t 3, l 4, m n 5, r 6), letters with the same
        /// digit side by side, or parted only by h or w, counted once, vowels and y parting them,
        /// cut or padded with zeros to four characters. Anything but the letters a to z is skipped.
        /// </summary>
        public static string Soundex(string name)
        {
            const string codes = "01230120022455012623010202"; // a..z
            StringBuilder result = new StringBuilder(4);
            char last = '\0';
            foreach (char ch in (name ?? string.Empty).ToUpperInvariant())
            {
                if (ch < 'A' || ch > 'Z')
                    continue;
                char code = codes[ch - 'A'];
                if (result.Length == 0)
                {
                    result.Append(ch);
                    last = code;
                    continue;
                }
                if (ch == 'H' || ch == 'W')
                    continue;
                if (code != '0' && code != last)
                    result.Append(code);
                last = code;
                if (result.Length == 4)
                    break;
            }
            if (result.Length == 0)
                return string.Empty;
            return result.ToString().PadRight(4, '0');
        }

        private void btnFindPerson_Click(object sender, EventArgs e)
        {
            string name = _presenter.GetPersonName();
            if (name != null)
                Surname = name;
        }

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            ISmartPartInfo info;

            if (smartPartInfoType.IsAssignableFrom(typeof(WindowSmartPartInfo)))
            {
                WindowSmartPartInfo winInfo = new WindowSmartPartInfo();
                winInfo.Modal = true;
                winInfo.ControlBox = true;
                winInfo.MinimizeBox = false;
                winInfo.MaximizeBox = false;
                winInfo.Keys["CancelButton"] = this.btnClose;
                winInfo.Keys["FormBorderStyle"] = FormBorderStyle.FixedDialog;
                winInfo.Keys["FormStartPosition"] = FormStartPosition.CenterParent;
                winInfo.Keys["ShowInTaskBar"] = false;
                winInfo.Keys["ShowIcon"] = false;
                info = winInfo;
            }
            else
            {
                info = (ISmartPartInfo)Activator.CreateInstance(smartPartInfoType);
            }
            info.Title = GlobalStrings.SoundexCalculatorDialogTitle;
            return info;
        }
    }
}
