using System.Windows.Forms;
using FTM.Shared;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Asked after an online tree is downloaded unlinked while a tree is open: import it as a tree
    /// of its own, merge it into the open tree, or cancel. Result is the choice (Cancel when the
    /// dialog is closed).
    /// </summary>
    public class FenberaTreeImportMergeDialog : Form
    {
        private readonly FlowLayoutPanel panelButtons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(8) };
        private readonly Button buttonImport = new Button { Name = "buttonImport", AutoSize = true };
        private readonly Button buttonMerge = new Button { Name = "buttonMerge", AutoSize = true };
        private readonly Button buttonCancel = new Button { Name = "buttonCancel", AutoSize = true, DialogResult = DialogResult.Cancel };

        public FenberaTreeImportMergeDialog()
        {
            Text = GlobalStrings.ImportingTreeIntoFTM;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Width = 360;
            Height = 180;
            buttonImport.Text = GlobalStrings.PlanStartImportTree;
            buttonMerge.Text = GlobalStrings.MergeCurrentTree;
            buttonCancel.Text = GlobalStrings.Cancel;
            buttonImport.Click += (s, e) => Close(DownloadedTreeAction.Import);
            buttonMerge.Click += (s, e) => Close(DownloadedTreeAction.Merge);
            panelButtons.Controls.AddRange(new Control[] { buttonImport, buttonMerge, buttonCancel });
            Controls.Add(panelButtons);
            CancelButton = buttonCancel;
        }

        public DownloadedTreeAction Result { get; private set; } = DownloadedTreeAction.Cancel;

        private void Close(DownloadedTreeAction result)
        {
            Result = result;
            DialogResult = DialogResult.OK;
        }
    }
}
