using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Asks before a tree file is deleted: the tree's name and the media files of its media
    /// folder, each checked to be deleted with it (all at first). FileList is the checked files.
    /// </summary>
    public class DeleteDialog : Form
    {
        private readonly Label labelQuestion = new Label { Name = "labelQuestion", Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(8) };
        private readonly Label labelMedia = new Label { Name = "labelMedia", Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(8, 0, 8, 0) };
        internal readonly CheckedListBox listMedia = new CheckedListBox { Name = "listMedia", Dock = DockStyle.Fill, CheckOnClick = true };
        private readonly FlowLayoutPanel panelButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
        private readonly Button buttonCancel = new Button { Name = "buttonCancel", DialogResult = DialogResult.Cancel };
        private readonly Button buttonOK = new Button { Name = "buttonOK", DialogResult = DialogResult.OK };
        private string _projectName;
        private IList<string> _mediaList;

        public DeleteDialog()
        {
            Text = GlobalStrings.PlanDeleteDB;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Width = 460;
            Height = 360;
            labelMedia.Text = GlobalStrings.MediaFilesLabel;
            buttonOK.Text = GlobalStrings.Delete;
            buttonCancel.Text = GlobalStrings.Cancel;
            panelButtons.Controls.Add(buttonCancel);
            panelButtons.Controls.Add(buttonOK);
            Controls.Add(listMedia);
            Controls.Add(labelMedia);
            Controls.Add(labelQuestion);
            Controls.Add(panelButtons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// The tree file to delete.
        /// </summary>
        public string ProjectName
        {
            get { return _projectName; }
            set
            {
                _projectName = value;
                labelQuestion.Text = string.Format("{0}: {1}", GlobalStrings.DeleteProject, Path.GetFileNameWithoutExtension(value));
            }
        }

        /// <summary>
        /// The files of the tree's media folder; null (the list could not be read) offers none.
        /// </summary>
        public IList<string> MediaList
        {
            get { return _mediaList; }
            set
            {
                _mediaList = value;
                listMedia.Items.Clear();
                foreach (var file in value ?? new List<string>())
                {
                    listMedia.Items.Add(file, true);
                }
                labelMedia.Visible = listMedia.Visible = listMedia.Items.Count > 0;
            }
        }

        /// <summary>
        /// The media files to delete with the tree.
        /// </summary>
        public List<string> FileList
        {
            get { return listMedia.CheckedItems.Cast<string>().ToList(); }
        }
    }
}
