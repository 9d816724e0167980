using System;
using System.Drawing;
using System.Windows.Forms;
using FTM.Export;
using FTM.Import;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Asks for the character set and destination of a GEDCOM 5.5 export.
    /// </summary>
    public class ExportGedcomOptionsDialog : Form
    {
        private readonly ComboBox _comboCharSet = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 120, Top = 12, Width = 160 };
        private readonly ComboBox _comboDest = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 120, Top = 44, Width = 160 };

        public ExportGedcomOptionsDialog()
        {
            Text = "GEDCOM Export Options";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 120);

            foreach (GedcomCharSet charSet in Enum.GetValues(typeof(GedcomCharSet)))
            {
                _comboCharSet.Items.Add(charSet);
            }
            _comboCharSet.SelectedItem = GedcomCharSet.Ansi;
            _comboDest.Items.Add(GedcomDest.Default);
            _comboDest.Items.Add(GedcomDest.Safe);
            _comboDest.SelectedItem = GedcomDest.Default;

            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Left = 124, Top = 84 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Left = 205, Top = 84 };
            AcceptButton = ok;
            CancelButton = cancel;
            Controls.AddRange(new Control[]
            {
                new Label { Text = "Character set:", Left = 12, Top = 15, AutoSize = true }, _comboCharSet,
                new Label { Text = "Destination:", Left = 12, Top = 47, AutoSize = true }, _comboDest,
                ok, cancel
            });
        }

        public GedcomCharSet CharSet
        {
            get { return (GedcomCharSet)_comboCharSet.SelectedItem; }
        }

        public GedcomDest Dest
        {
            get { return (GedcomDest)_comboDest.SelectedItem; }
        }
    }
}
