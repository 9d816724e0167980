using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;
using TaldaTor.Shared;

namespace FTM.Shared.Controls
{
    /// <summary>
    /// Asks what to do with a date that falls in the double-date years: keep it as a double date,
    /// or use the first date as a single date.
    /// </summary>
    public class DoubleDateErrorDialog : Form
    {
        private readonly RadioButton _leave = new RadioButton { Text = GlobalStrings.ProgramOptionsWarningsDoubleDateLeave, Dock = DockStyle.Top, Checked = true, AutoSize = true };
        private readonly RadioButton _use = new RadioButton { Text = GlobalStrings.ProgramOptionsWarningsDoubleDatesUse, Dock = DockStyle.Top, AutoSize = true };

        public DoubleDateErrorDialog(uint? firstDate)
        {
            string date = firstDate.HasValue ? Date.CreateInstance(firstDate.Value).ToString() : string.Empty;
            Text = GlobalStrings.DateEntryErrorCaption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(360, 130);
            var ok = new Button { Text = GlobalStrings.OK, DialogResult = DialogResult.OK };
            var cancel = new Button { Text = GlobalStrings.Cancel, DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            Controls.Add(_use);
            Controls.Add(_leave);
            Controls.Add(new Label { Text = date + " " + GlobalStrings.FallsInADoubleDateYearRange, Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public DateAuthority.DoubleDate Decision
        {
            get { return _leave.Checked ? DateAuthority.DoubleDate.Leave_DoubleDate : DateAuthority.DoubleDate.Use_First_Date_Type_in_Double_Date; }
        }
    }
}
