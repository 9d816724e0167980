using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;
using TaldaTor.Shared;

namespace FTM.Shared.Controls
{
    /// <summary>
    /// Asks what a year typed with one or two digits means: the most recent such year, or the year
    /// as typed.
    /// </summary>
    public class AmbiguousYearErrorDialog : Form
    {
        private readonly RadioButton _recent = new RadioButton { Text = GlobalStrings.ProgramOptionsWarningsOneTwoDigitChangeRecent, Dock = DockStyle.Top, Checked = true, AutoSize = true };
        private readonly RadioButton _first = new RadioButton { Text = GlobalStrings.ProgramOptionsWarningsOneTwoDigitChangeFirst, Dock = DockStyle.Top, AutoSize = true };

        public AmbiguousYearErrorDialog(string year)
        {
            Text = GlobalStrings.DateEntryErrorCaption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(360, 130);
            var ok = new Button { Text = GlobalStrings.OK, DialogResult = DialogResult.OK };
            var cancel = new Button { Text = GlobalStrings.Cancel, DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(_first);
            Controls.Add(_recent);
            Controls.Add(new Label { Text = year + " " + GlobalStrings.HasAnAmbiguousYear, Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public DateAuthority.Century Decision
        {
            get { return _recent.Checked ? DateAuthority.Century.ChangeToMostRecent : DateAuthority.Century.Change_first_date_to_20th_Century; }
        }
    }
}
