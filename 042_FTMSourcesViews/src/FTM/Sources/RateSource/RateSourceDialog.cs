using System.Windows.Forms;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Sources
{
    /// <summary>
    /// Rates a citation: original or derivative, clear or marginal, primary or secondary, direct or
    /// indirect (each may stay unknown), and the justification.
    /// </summary>
    public class RateSourceDialog : Form
    {
        private readonly ComboBox _original;
        private readonly ComboBox _clear;
        private readonly ComboBox _primary;
        private readonly ComboBox _direct;
        private readonly TextBox _justification;
        private readonly EvidenceData _data;

        public RateSourceDialog(EvidenceData data, string ownerName, string factLabel)
        {
            _data = data;
            Text = GlobalStrings.RateSourceDialogTitle;
            Width = 460;
            Height = 360;
            StartPosition = FormStartPosition.CenterParent;

            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            table.Controls.Add(new Label { Text = ownerName + ", " + factLabel, AutoSize = true }, 0, 0);
            table.SetColumnSpan(table.GetControlFromPosition(0, 0), 2);
            table.Controls.Add(new Label { Text = data.Footnote, AutoSize = true, MaximumSize = new System.Drawing.Size(420, 0) }, 0, 1);
            table.SetColumnSpan(table.GetControlFromPosition(0, 1), 2);
            _original = AddChoice(table, 2, "original", GlobalStrings.RateSourceOriginalTitle, GlobalStrings.RateSourceDerivativeTitle, data.Original);
            _clear = AddChoice(table, 3, "clear", GlobalStrings.RateSourceClearTitle, GlobalStrings.RateSourceMarginalTitle, data.Clear);
            _primary = AddChoice(table, 4, "primary", GlobalStrings.RateSourcePrimaryTitle, GlobalStrings.RateSourceSecondaryTitle, data.Primary);
            _direct = AddChoice(table, 5, "direct", GlobalStrings.RateSourceDirectTitle, GlobalStrings.RateSourceIndirectTitle, data.Direct);
            _justification = new TextBox { Name = "justification", Multiline = true, Height = 60, Dock = DockStyle.Fill, Text = data.Justification };
            table.Controls.Add(_justification, 0, 6);
            table.SetColumnSpan(_justification, 2);

            Button okButton = new Button { Name = "okButton", Text = GlobalStrings.OK, DialogResult = DialogResult.OK };
            Button cancelButton = new Button { Name = "cancelButton", Text = GlobalStrings.Cancel, DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            AcceptButton = okButton;
            CancelButton = cancelButton;
            Controls.Add(table);
            Controls.Add(buttons);
        }

        /// <summary>
        /// A copy of the evidence given, with the choices made.
        /// </summary>
        public EvidenceData Evidence
        {
            get
            {
                EvidenceData data = (EvidenceData)_data.Clone();
                data.Original = Choice(_original);
                data.Clear = Choice(_clear);
                data.Primary = Choice(_primary);
                data.Direct = Choice(_direct);
                data.Justification = _justification.Text;
                return data;
            }
        }

        /// <summary>
        /// Index 0 is unknown, 1 the first quality (true), 2 its opposite (false).
        /// </summary>
        private static ComboBox AddChoice(TableLayoutPanel table, int row, string name, string yes, string no, bool? value)
        {
            ComboBox choice = new ComboBox { Name = name, DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
            choice.Items.AddRange(new object[] { string.Empty, yes, no });
            choice.SelectedIndex = value == null ? 0 : (value.Value ? 1 : 2);
            table.Controls.Add(new Label { Text = yes + " / " + no, AutoSize = true }, 0, row);
            table.Controls.Add(choice, 1, row);
            return choice;
        }

        private static bool? Choice(ComboBox choice)
        {
            return choice.SelectedIndex == 0 ? (bool?)null : choice.SelectedIndex == 1;
        }
    }
}
