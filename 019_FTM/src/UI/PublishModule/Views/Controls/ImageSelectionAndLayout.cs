/*
 * Provides the shared image picker: a button opens a menu to clear the image, browse for a file or
 * pick from the media collection, next to a position combo and a transparency spinner. Each of
 * these changes the stored file name or a control value and then calls the virtual
 * UpdateImageInformation with an argument object describing the change; the base version does
 * nothing, so subclasses override it to react. The constructor builds the controls, runs the
 * FurtherInitialization hook and resets the controls before clearing bInitializing. Whenever the
 * label text changes, position and transparency are enabled only while a file name is held.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using FTM.Charting.Shared.Utilities;
using FTM.Shared;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views.Controls
{
    [ToolboxItem(false)]
    public class ImageSelectionAndLayout : UserControl
    {
        /// <summary>
        /// Full path of the chosen image; empty or null means none. Subclasses read it when
        /// building their results.
        /// </summary>
        protected string _filename;
        /// <summary>
        /// Handed to the media-find dialog in SelectMediaItem.
        /// </summary>
        protected WorkItem _workItem;
        protected bool _showImage;
        /// <summary>
        /// True until the constructor finishes; the combo and spinner handlers skip
        /// UpdateImageInformation while it is set.
        /// </summary>
        protected bool bInitializing = true;
        protected bool _suppressUpdatingTheImage;

        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.Label labelTransparent;
        protected System.Windows.Forms.NumericUpDown spinTransparency;
        protected System.Windows.Forms.ComboBox cbxPosition;
        protected System.Windows.Forms.Label labelCurrentImage;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripImageSelection;
        private System.Windows.Forms.ToolStripMenuItem noneToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem browseForImageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectFromMediaCollectionToolStripMenuItem;
        protected System.Windows.Forms.Button buttonSelect;
        private System.Windows.Forms.ToolTip toolTipImageSelection;

        public WorkItem WorkItem
        {
            set { _workItem = value; }
        }

        public bool ShowImage
        {
            get { return _showImage; }
        }

        public bool SuppressUpdatingTheImage
        {
            get { return _suppressUpdatingTheImage; }
            set { _suppressUpdatingTheImage = value; }
        }

        public ImageSelectionAndLayout()
        {
            InitializeComponent();
            FurtherInitialization();
            ResetControl();   // sets selected index to 0.
            // Cleared last so that the values set by ResetControl above raise no updates.
            bInitializing = false;
        }

        protected virtual void FurtherInitialization()
        { }

        private void BrowseForImage()
        {
            var filename = ShowImageBrowseDialog();
            // Cancelling returns null, and choosing the current file again is ignored; the
            // comparison is an exact string match, so the same path in different letter case
            // counts as a new file.
            if (!String.IsNullOrEmpty(filename) && !filename.Equals(_filename))
            {
                _filename = filename;
                labelCurrentImage.Text = Utils.FileNameWithoutExtension(_filename);

                var args = new ImageSelectionEventArgs();
                UpdateImageInformation(null, args);
            }
        }

        private void SelectMediaItem()
        {
            IMedia media = ChartUtilities.ShowFindMediaDialog(_workItem);
            // Unlike browsing, this raises an update even when the same file is picked again.
            if (media != null)
            {
                _filename = media.Filename;
                labelCurrentImage.Text = Utils.FileNameWithoutExtension(_filename);

                var args = new ImageSelectionEventArgs();
                UpdateImageInformation(null, args);
            }
        }

        /// <summary>
        /// Returns the chosen path, or null if the dialog was not confirmed; a confirmed choice
        /// also records its folder as the most recent background image folder, which
        /// GetInitialDirectory prefers next time.
        /// </summary>
        internal string ShowImageBrowseDialog()
        {
            string initialFilepath = null, returnFilepath = null;
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = GlobalStrings.SelectReportBackgroundImage;
                dlg.AddExtension = true;
                dlg.CheckFileExists = true;
                dlg.Filter = GlobalStrings.ImageFiles + "(*.jpg;*.jpeg;*.bmp;*.gif;*.tif;*.tiff;*.png)|*.jpg;*.jpeg;*.bmp;*.gif;*.tif;*.tiff;*.png;|" + GlobalStrings.AllFiles + " (*.*)|*.*";
                dlg.FilterIndex = 0;
                dlg.RestoreDirectory = true;
                dlg.InitialDirectory = GetInitialDirectory();
                dlg.Multiselect = false;

                DialogResult dlgresult = dlg.ShowDialog(FTMApplicationContext.Instance.MainForm);
                if (DialogResult.OK == dlgresult)
                {
                    initialFilepath = dlg.FileName;
                    ChartUtilities.MRU_BackgroundImageDirectory = System.IO.Path.GetDirectoryName(initialFilepath);
                }
            }
            returnFilepath = initialFilepath;
            return returnFilepath;
        }

        /// <summary>
        /// Starts with the project's background image folder, prefers the recent folder if it still
        /// exists, and otherwise uses the folder of the current file; any error in those checks
        /// leaves the project folder.
        /// </summary>
        private string GetInitialDirectory()
        {
            string initialDirectory = ImageFileUtils.GetProjectBackgroundImagesFilePath();
            try
            {
                var mruDirectory = ChartUtilities.MRU_BackgroundImageDirectory;
                if (!String.IsNullOrEmpty(mruDirectory) && System.IO.Directory.Exists(mruDirectory))
                {
                    initialDirectory = mruDirectory;
                }
                else if (!String.IsNullOrEmpty(_filename) && System.IO.File.Exists(_filename))
                {
                    var fileInfo = new System.IO.FileInfo(_filename);
                    initialDirectory = fileInfo.DirectoryName;
                }
            }
            catch { }
            return (initialDirectory);
        }

        private void cbxPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!bInitializing)
            {
                var args = new ImageLayoutEventArgs(e);
                // Carries the displayed item text, not its index.
                args.Layout = cbxPosition.Text;
                UpdateImageInformation(sender, args);
            }
        }

        private void spinTransparency_ValueChanged(object sender, EventArgs e)
        {
            if (!bInitializing)
            {
                var args = new ImageTransparencyEventArgs(e);
                // Carries the raw spinner value, such as 50, not the 0.5 fraction that
                // ImageGadgetSelector computes.
                args.Transparency = (float) spinTransparency.Value;
                UpdateImageInformation(sender, args);
            }
        }

        protected virtual void UpdateImageInformation(object sender, ImageSelectionEventArgs eventArgs)
        {}    // override me!

        /// <summary>
        /// When called after construction, these assignments do raise updates if they differ from
        /// the current values.
        /// </summary>
        public virtual void ResetControl()
        {
            cbxPosition.SelectedIndex = 0;
            spinTransparency.Value = 50;
        }

        private void spinTransparency_EnabledChanged(object sender, EventArgs e)
        {
            // The label looks like part of the input box when enabled and is greyed out otherwise.
            labelTransparent.BackColor = (spinTransparency.Enabled) ? SystemColors.Window : SystemColors.Control;
            labelTransparent.Enabled = spinTransparency.Enabled;
        }

        private void labelTransparent_Click(object sender, EventArgs e)
        {
            // Clicking the label acts like clicking the spinner: it takes focus and selects the
            // first three characters, enough for a value such as 100.
            spinTransparency.Focus();
            // select the value text
            spinTransparency.Select(0, 3);
        }

        private void noneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clearing the file name before the label makes the TextChanged handler disable
            // position and transparency.
            _filename = String.Empty;
            labelCurrentImage.Text = GlobalStrings.None;

            var args = new ImageSelectionEventArgs();
            UpdateImageInformation(sender, args);
        }

        private void browseForImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BrowseForImage();
        }

        private void selectFromMediaCollectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectMediaItem();
        }

        private void buttonSelect_Click(object sender, EventArgs e)
        {
            int menuWidth = contextMenuStripImageSelection.Bounds.Width;
            // Aligns the menu's right edge with the button's and opens it just below; with Right
            // 200 and a menu width of 150 it opens at x = 50.
            Point p = new Point(buttonSelect.Bounds.Right - menuWidth, buttonSelect.Bounds.Bottom);
            contextMenuStripImageSelection.Show(this, p);
        }

        private void labelCurrentImage_TextChanged(object sender, EventArgs e)
        {
            // Goes by _filename, not the label text, so _filename must already be updated when the
            // text changes.
            var enable = !String.IsNullOrEmpty(_filename);
            cbxPosition.Enabled = (enable) ? true : false;
            spinTransparency.Enabled = (enable) ? true : false;

            if (enable)
            {
                // The tooltip shows the short name on one line and the full path below it.
                string text = String.Format("{0}{1}{2}", Utils.FileNameWithoutExtension(_filename), Environment.NewLine, _filename);
                toolTipImageSelection.SetToolTip(labelCurrentImage, text);
            }
            else
            {
                toolTipImageSelection.SetToolTip(labelCurrentImage, GlobalStrings.None);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageSelectionAndLayout));
            this.labelTransparent = new System.Windows.Forms.Label();
            this.spinTransparency = new System.Windows.Forms.NumericUpDown();
            this.cbxPosition = new System.Windows.Forms.ComboBox();
            this.labelCurrentImage = new System.Windows.Forms.Label();
            this.buttonSelect = new System.Windows.Forms.Button();
            this.contextMenuStripImageSelection = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.noneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.browseForImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectFromMediaCollectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTipImageSelection = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.spinTransparency)).BeginInit();
            this.contextMenuStripImageSelection.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTransparent
            // 
            resources.ApplyResources(this.labelTransparent, "labelTransparent");
            this.labelTransparent.BackColor = System.Drawing.SystemColors.Control;
            this.labelTransparent.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.labelTransparent.Name = "labelTransparent";
            this.labelTransparent.Click += new System.EventHandler(this.labelTransparent_Click);
            // 
            // spinTransparency
            // 
            resources.ApplyResources(this.spinTransparency, "spinTransparency");
            this.spinTransparency.Increment = new decimal(new int[] { 10, 0, 0, 0 });
            this.spinTransparency.Name = "spinTransparency";
            this.spinTransparency.Value = new decimal(new int[] { 50, 0, 0, 0 });
            this.spinTransparency.ValueChanged += new System.EventHandler(this.spinTransparency_ValueChanged);
            this.spinTransparency.EnabledChanged += new System.EventHandler(this.spinTransparency_EnabledChanged);
            // 
            // cbxPosition
            // 
            resources.ApplyResources(this.cbxPosition, "cbxPosition");
            this.cbxPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxPosition.FormattingEnabled = true;
            this.cbxPosition.Items.AddRange(new object[] {
            resources.GetString("cbxPosition.Items"),
            resources.GetString("cbxPosition.Items1"),
            resources.GetString("cbxPosition.Items2"),
            resources.GetString("cbxPosition.Items3")});
            this.cbxPosition.Name = "cbxPosition";
            this.cbxPosition.SelectedIndexChanged += new System.EventHandler(this.cbxPosition_SelectedIndexChanged);
            // 
            // labelCurrentImage
            // 
            resources.ApplyResources(this.labelCurrentImage, "labelCurrentImage");
            this.labelCurrentImage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelCurrentImage.Name = "labelCurrentImage";
            this.toolTipImageSelection.SetToolTip(this.labelCurrentImage, resources.GetString("labelCurrentImage.ToolTip"));
            this.labelCurrentImage.TextChanged += new System.EventHandler(this.labelCurrentImage_TextChanged);
            // 
            // buttonSelect
            // 
            resources.ApplyResources(this.buttonSelect, "buttonSelect");
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.UseVisualStyleBackColor = true;
            this.buttonSelect.Click += new System.EventHandler(this.buttonSelect_Click);
            // 
            // contextMenuStripImageSelection
            // 
            this.contextMenuStripImageSelection.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noneToolStripMenuItem,
            this.browseForImageToolStripMenuItem,
            this.selectFromMediaCollectionToolStripMenuItem});
            this.contextMenuStripImageSelection.Name = "contextMenuStripImageSelection";
            resources.ApplyResources(this.contextMenuStripImageSelection, "contextMenuStripImageSelection");
            // 
            // noneToolStripMenuItem
            // 
            this.noneToolStripMenuItem.Name = "noneToolStripMenuItem";
            resources.ApplyResources(this.noneToolStripMenuItem, "noneToolStripMenuItem");
            this.noneToolStripMenuItem.Click += new System.EventHandler(this.noneToolStripMenuItem_Click);
            // 
            // browseForImageToolStripMenuItem
            // 
            this.browseForImageToolStripMenuItem.Name = "browseForImageToolStripMenuItem";
            resources.ApplyResources(this.browseForImageToolStripMenuItem, "browseForImageToolStripMenuItem");
            this.browseForImageToolStripMenuItem.Click += new System.EventHandler(this.browseForImageToolStripMenuItem_Click);
            // 
            // selectFromMediaCollectionToolStripMenuItem
            // 
            this.selectFromMediaCollectionToolStripMenuItem.Name = "selectFromMediaCollectionToolStripMenuItem";
            resources.ApplyResources(this.selectFromMediaCollectionToolStripMenuItem, "selectFromMediaCollectionToolStripMenuItem");
            this.selectFromMediaCollectionToolStripMenuItem.Click += new System.EventHandler(this.selectFromMediaCollectionToolStripMenuItem_Click);
            // 
            // ImageSelectionAndLayout
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.labelCurrentImage);
            this.Controls.Add(this.labelTransparent);
            this.Controls.Add(this.buttonSelect);
            this.Controls.Add(this.spinTransparency);
            this.Controls.Add(this.cbxPosition);
            this.Name = "ImageSelectionAndLayout";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.spinTransparency)).EndInit();
            this.contextMenuStripImageSelection.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }

    /// <summary>
    /// Base type for the change notices passed to UpdateImageInformation, optionally wrapping the
    /// EventArgs of the control event that caused the change; the menu and browse paths create it
    /// without one.
    /// </summary>
    public class ImageSelectionEventArgs : EventArgs
    {
        protected EventArgs eventArgs;

        public ImageSelectionEventArgs()
        { }

        public ImageSelectionEventArgs(EventArgs eventArgs)
            : base()
        {
            this.eventArgs = eventArgs;
        }

        public EventArgs EventArgs
        {
            get { return eventArgs; }
            set { eventArgs = value; }
        }
    }

    /// <summary>
    /// Sent when the transparency spinner changes.
    /// </summary>
    public class ImageTransparencyEventArgs : ImageSelectionEventArgs
    {
        protected float transparency;

        public ImageTransparencyEventArgs(EventArgs eventArgs)
            : base(eventArgs)
        {
        }

        public float Transparency
        {
            get { return transparency; }
            set { transparency = value; }
        }
    }

    /// <summary>
    /// Sent when the position combo changes.
    /// </summary>
    public class ImageLayoutEventArgs : ImageSelectionEventArgs
    {
        protected string layout;

        public ImageLayoutEventArgs(EventArgs eventArgs)
            : base(eventArgs)
        {
        }

        public string Layout
        {
            get { return layout; }
            set { layout = value; }
        }
    }
}
