namespace FTM.UI.PublishModule.Views.Dialogs
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using FTM.Charting.Shared.Utilities;
    using TaldaTor.Shared.Interfaces;

    /// <summary>
    /// Renames a saved chart or report of the collection. On OK a changed, non-blank name is
    /// given to the publication through the publication assistant, made unique among the tree's
    /// publications.
    /// </summary>
    public class RenamePublicationDialog : Form
    {
        private readonly SavedPublicationAssistant _assistant;
        private readonly IPublication _publication;
        private Label labelName;
        private TextBox textBoxName;
        private Button buttonOK;
        private Button buttonCancel;

        public RenamePublicationDialog(string name, SavedPublicationAssistant assistant, IPublication publication)
        {
            this._assistant = assistant;
            this._publication = publication;
            this.labelName = new Label { Text = "Name:", Location = new Point(16, 19), AutoSize = true };
            this.textBoxName = new TextBox { Name = "textBoxName", Text = name, Location = new Point(72, 16), Size = new Size(272, 20) };
            this.buttonOK = new Button { Name = "buttonOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(188, 52) };
            this.buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(269, 52) };
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.textBoxName.TextChanged += (sender, e) => this.buttonOK.Enabled = this.textBoxName.Text.Trim().Length > 0;
            this.Text = "Rename";
            this.ClientSize = new Size(360, 88);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.Controls.AddRange(new Control[] { this.labelName, this.textBoxName, this.buttonOK, this.buttonCancel });
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            string newName = this.textBoxName.Text.Trim();
            if (newName.Length > 0 && newName != this._publication.Name)
            {
                this._assistant.Rename(this._publication, newName, true);
            }
        }
    }
}
