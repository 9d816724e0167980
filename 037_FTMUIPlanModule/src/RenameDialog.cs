using System;
using System.IO;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Asks for a tree file's new name (without the extension) in its folder; OK is taken only for
    /// a name that is not empty, holds no character a file name can't, is not too long, and names
    /// no other file there. FullProjectName is the new file's path.
    /// </summary>
    public class RenameDialog : Form
    {
        private const int MaxNameLength = 100;
        private readonly Label labelName = new Label { Name = "labelName", Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(8, 8, 8, 0) };
        internal readonly TextBox textName = new TextBox { Name = "textName", Dock = DockStyle.Top };
        private readonly FlowLayoutPanel panelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
        private readonly Button buttonCancel = new Button { Name = "buttonCancel", DialogResult = DialogResult.Cancel };
        internal readonly Button buttonOK = new Button { Name = "buttonOK" };

        public RenameDialog()
        {
            Text = GlobalStrings.PlanRenameDB;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Width = 400;
            Height = 150;
            labelName.Text = GlobalStrings.ProjectName;
            buttonOK.Text = GlobalStrings.OK;
            buttonCancel.Text = GlobalStrings.Cancel;
            buttonOK.Click += buttonOK_Click;
            panelButtons.Controls.Add(buttonCancel);
            panelButtons.Controls.Add(buttonOK);
            Controls.Add(textName);
            Controls.Add(labelName);
            Controls.Add(panelButtons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// The tree's name without the extension.
        /// </summary>
        public string ProjectName
        {
            get { return textName.Text.Trim(); }
            set { textName.Text = value; }
        }

        /// <summary>
        /// The folder of the tree file.
        /// </summary>
        public string ProjectPath { get; set; }

        /// <summary>
        /// The tree is the open one (it is closed and opened again under the new name).
        /// </summary>
        public bool IsCurrentProject { get; set; }

        public string FullProjectName
        {
            get { return Path.Combine(ProjectPath ?? string.Empty, ProjectName + "." + Settings.Default.ProjectExtension); }
        }

        /// <summary>
        /// The reason the name can't be taken; null when it can.
        /// </summary>
        internal string ValidateName()
        {
            if (ProjectName.Length == 0)
                return GlobalStrings.PlanRenameDB_NameEmpty;
            if (ProjectName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                return GlobalStrings.PlanRenameDB_InvalidCharacters;
            if (ProjectName.Length > MaxNameLength)
                return GlobalStrings.PlanRenameDB_TooLong;
            if (File.Exists(FullProjectName))
                return GlobalStrings.PlanRenameDB_FileExist;
            return null;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            var error = ValidateName();
            if (error != null)
            {
                MessageBox.Show(this, error, GlobalStrings.PlanRenameDB, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
        }
    }
}
