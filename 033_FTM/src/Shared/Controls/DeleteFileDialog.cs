using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using TaldaTor.Shared.Interfaces;

namespace FTM.Shared.Controls
{
    /// <summary>
    /// Lists media records and asks for confirmation. DeleteFiles reports whether their files
    /// should be deleted too. MediaFiles must be set before the form loads.
    /// </summary>
    [ToolboxItem(false)]
    public class DeleteFileDialog : Form
    {
        private const string FilePathRemoved = "...";

        private IContainer components;
        private Panel panelInfo;
        private CheckBox checkBoxDelete;
        private Label labelQuestion;
        private PictureBox pictureBox;
        private Button buttonYes;
        private Button buttonNo;
        private ListBox listBoxFiles;
        private ToolTip toolTip;

        public string MediaDirectory { get; set; }

        public IList<IMedia> MediaFiles { get; set; }

        /// <summary> Gets a value indicating whether the user decided to delete the media files or not. </summary>
        public bool DeleteFiles { get; private set; }

        public DeleteFileDialog()
        {
            InitializeComponent();
        }

        /// <summary> Choose the picture of the info image and fill the list of media files. </summary>
        protected override void OnLoad(EventArgs args)
        {
            pictureBox.Image = SystemIcons.Question.ToBitmap();
            // Items are added in MediaFiles order, so a list index is also a MediaFiles index. The
            // selection tooltip relies on that.
            foreach (IMedia media in MediaFiles)
            {
                listBoxFiles.Items.Add(media);
            }
            base.OnLoad(args);
        }

        /// <summary>
        /// With more than 4 path components, C:\a\b\c\d\f.jpg becomes C:\a\b\...\f.jpg, or
        /// C:\...\f.jpg with rootOnly. Shorter paths come back unchanged, so subs[1] and subs[2]
        /// always exist here.
        /// </summary>
        private string CreateElipsedName(string fileName, bool rootOnly)
        {
            // Shorten the media path by replacing the middle directories with an ellipsis
            string[] subs = fileName.Split(Path.DirectorySeparatorChar);
            if (subs.Length > 4)
            {
                // As the fileName is composed of more of 4 components, we can create an elipsedName
                StringBuilder elipsedName = new StringBuilder();

                // Copy the root name
                elipsedName.Append(subs[0]);
                elipsedName.Append(Path.DirectorySeparatorChar);

                if (!rootOnly)
                {
                    // If we want not only to elipse the root, we should also add the next 2 components
                    elipsedName.Append(subs[1]);
                    elipsedName.Append(Path.DirectorySeparatorChar);
                    elipsedName.Append(subs[2]);
                    elipsedName.Append(Path.DirectorySeparatorChar);
                }

                // Add the ellipsis
                elipsedName.Append(FilePathRemoved);
                elipsedName.Append(Path.DirectorySeparatorChar);

                // Append the filename and return the elipsed file name
                elipsedName.Append(Path.GetFileName(fileName));
                return elipsedName.ToString();
            }

            // No ellipsis needed as the file name is enough short to be listed in the list box
            return fileName;
        }

        private void listBoxFiles_Format(object sender, ListControlConvertEventArgs args)
        {
            // As the file path may be very long, we have to elipse it to be displayed correctly in the list box
            IMedia media = args.Value as IMedia;
            string elipsedName = CreateElipsedName(media.Filename, false);
            int size = 0;

            using (Graphics gr = this.CreateGraphics())
            {
                size = (int)gr.MeasureString(elipsedName, this.Font).Width;
            }

            // If the name is still too wide for the list box, keep only the root
            if (size > listBoxFiles.Width)
            {
                // The root-only form is not measured again, so it can still be wider than the list
                // box.
                elipsedName = CreateElipsedName(media.Filename, true);
            }

            args.Value = elipsedName;
        }

        private void listBoxFiles_SelectedIndexChanged(object sender, EventArgs args)
        {
            // Update the tooltip to show the real file name of the selected item
            if (listBoxFiles.SelectedIndex >= 0)
            {
                toolTip.SetToolTip(listBoxFiles, MediaFiles[listBoxFiles.SelectedIndex].Filename);
            }
        }

        private void buttonYes_Click(object sender, EventArgs args)
        {
            // A hidden check box counts as unchecked. This is the only place DeleteFiles is set,
            // and it runs only on Yes.
            DeleteFiles = checkBoxDelete.Visible && checkBoxDelete.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // components owns the tooltip.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DeleteFileDialog));
            panelInfo = new Panel();
            listBoxFiles = new ListBox();
            labelQuestion = new Label();
            pictureBox = new PictureBox();
            checkBoxDelete = new CheckBox();
            buttonYes = new Button();
            buttonNo = new Button();
            toolTip = new ToolTip(components);
            panelInfo.SuspendLayout();
            ((ISupportInitialize)pictureBox).BeginInit();
            this.SuspendLayout();
            //
            // panelInfo
            //
            resources.ApplyResources(panelInfo, "panelInfo");
            panelInfo.BackColor = SystemColors.Window;
            panelInfo.Controls.Add(listBoxFiles);
            panelInfo.Controls.Add(labelQuestion);
            panelInfo.Controls.Add(pictureBox);
            panelInfo.Name = "panelInfo";
            toolTip.SetToolTip(panelInfo, resources.GetString("panelInfo.ToolTip"));
            //
            // listBoxFiles
            //
            resources.ApplyResources(listBoxFiles, "listBoxFiles");
            listBoxFiles.FormattingEnabled = true;
            listBoxFiles.Name = "listBoxFiles";
            toolTip.SetToolTip(listBoxFiles, resources.GetString("listBoxFiles.ToolTip"));
            listBoxFiles.SelectedIndexChanged += new EventHandler(listBoxFiles_SelectedIndexChanged);
            listBoxFiles.Format += new ListControlConvertEventHandler(listBoxFiles_Format);
            //
            // labelQuestion
            //
            resources.ApplyResources(labelQuestion, "labelQuestion");
            labelQuestion.AutoEllipsis = true;
            labelQuestion.Name = "labelQuestion";
            toolTip.SetToolTip(labelQuestion, resources.GetString("labelQuestion.ToolTip"));
            //
            // pictureBox
            //
            resources.ApplyResources(pictureBox, "pictureBox");
            pictureBox.Name = "pictureBox";
            pictureBox.TabStop = false;
            toolTip.SetToolTip(pictureBox, resources.GetString("pictureBox.ToolTip"));
            //
            // checkBoxDelete
            //
            resources.ApplyResources(checkBoxDelete, "checkBoxDelete");
            checkBoxDelete.Name = "checkBoxDelete";
            toolTip.SetToolTip(checkBoxDelete, resources.GetString("checkBoxDelete.ToolTip"));
            checkBoxDelete.UseVisualStyleBackColor = true;
            //
            // buttonYes
            //
            resources.ApplyResources(buttonYes, "buttonYes");
            buttonYes.DialogResult = DialogResult.Yes;
            buttonYes.Name = "buttonYes";
            toolTip.SetToolTip(buttonYes, resources.GetString("buttonYes.ToolTip"));
            buttonYes.UseVisualStyleBackColor = true;
            buttonYes.Click += new EventHandler(buttonYes_Click);
            //
            // buttonNo
            //
            resources.ApplyResources(buttonNo, "buttonNo");
            buttonNo.DialogResult = DialogResult.Cancel;
            buttonNo.Name = "buttonNo";
            toolTip.SetToolTip(buttonNo, resources.GetString("buttonNo.ToolTip"));
            buttonNo.UseVisualStyleBackColor = true;
            //
            // DeleteFileDialog
            //
            AcceptButton = buttonYes;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonNo;
            this.Controls.Add(checkBoxDelete);
            this.Controls.Add(buttonNo);
            this.Controls.Add(buttonYes);
            this.Controls.Add(panelInfo);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            this.Name = "DeleteFileDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            panelInfo.ResumeLayout(false);
            panelInfo.PerformLayout();
            ((ISupportInitialize)pictureBox).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
