/*
 * Shows one media item's caption, date, description, private flag, file name, folder and
 * categories, and sends user edits to its presenter. Text edits go out when a box loses focus and
 * the private flag on each check change, but only while saveChanges is set. That flag is cleared
 * during every programmatic fill so the control events raised by filling are not taken as edits. A
 * FileSystemWatcher aimed at the item's file re-runs the file display when the file changes,
 * appears, disappears or is renamed.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared;
using static FTM.Shared.Utils;

namespace FTM.UI.MediaModule
{

    [ToolboxItem(false)]
    [SmartPart]
    public partial class MediaDetailsEditMediaView : UserControl, IMediaDetailsEditMediaView
    {
        private MediaDetailsEditMediaViewPresenter viewPresenter;
        /// <summary>
        /// False while controls are cleared or filled from the item; true only after a fill
        /// completes.
        /// </summary>
        private bool saveChanges = false;

        [CreateNew]
        public MediaDetailsEditMediaViewPresenter Presenter
        {
            set
            {
                viewPresenter = value;
                this.viewPresenter.View = this;

                // Editing is enabled only for writable data with an item present; the same rule is
                // reapplied on each refresh and settings change.
                UpdateControlState(!viewPresenter.DataService.IsReadOnly && viewPresenter.MediaItem != null);
            }
        }

        private bool CanSave { get { return saveChanges && viewPresenter.MediaItem != null; } }

        public MediaDetailsEditMediaView()
        {
            this.InitializeComponent();
            this.SetDisplayColors();
        }

        public void PreferencesChanged(FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged info)
        {
            // Settings arrive as flags; colors are reset only when the Appearance bit is set.
            if ((info & Common.ProgramSettingsInfoChanged.SettingsChanged.Appearance) > 0)
                this.SetDisplayColors();
            UpdateControlState(!viewPresenter.DataService.IsReadOnly && viewPresenter.MediaItem != null);
        }

        public void UpdateView()
        {
            UpdateControls();
        }

        public void ReceiveFocus()
        {
            this.textBoxCaption.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The view disposes its presenter, so the presenter's life ends with the control.
                if (this.viewPresenter != null)
                {
                    this.viewPresenter.Dispose();
                    this.viewPresenter = null;
                }

                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }
            }
            base.Dispose(disposing);
        }

        private void SetDisplayColors()
        {
            this.BackColor = Settings.Default.ControlLightColor;
            this.captionPanelMedia.BackColor = Settings.Default.ControlLightColor;

            this.captionPanelMedia.BorderColor = Settings.Default.GrayTextColor;

            this.captionPanelMedia.CaptionGradientBegin = Settings.Default.ControlDarkColor;
            this.captionPanelMedia.CaptionGradientEnd = Settings.Default.ControlDarkDarkColor;
        }

        private void ClearControls()
        {
            // Cleared before Checked is reset, since that raises CheckedChanged and would
            // otherwise send a private-flag edit.
            saveChanges = false;

            this.linkLabelFilename.Text = String.Empty;
            this.labelLocationPath.Text = String.Empty;
            this.textBoxCaption.Text = String.Empty;
            this.textBoxDate.Text = String.Empty;
            this.textBoxDescription.Text = String.Empty;

            this.chkMarkPrivate.Checked = false;

            this.labelCategoriesList.Text = String.Empty;
        }

        private void UpdateControls()
        {
            ClearControls();

            UpdateControlState(!viewPresenter.DataService.IsReadOnly && viewPresenter.MediaItem != null);
            if (viewPresenter.MediaItem != null)
            {
                // Kept false while the fields are filled so the CheckedChanged raised by setting
                // Checked is not saved.
                saveChanges = false;

                this.textBoxCaption.Text = viewPresenter.MediaItem.Caption;
                this.textBoxDate.Text = viewPresenter.MediaItem.Date;
                this.textBoxDescription.Text = viewPresenter.MediaItem.Description;
                this.chkMarkPrivate.Checked = viewPresenter.MediaItem.IsPrivate;

                UpdateFileControls();

                // Edits are accepted only after all fields hold the item's values.
                saveChanges = true;
            }
        }

        private void UpdateFileControls()
        {
            if (viewPresenter != null && viewPresenter.MediaItem != null)
            {
                try
                {
                    string filename = viewPresenter.MediaItem.Filename;
                    string location = string.Empty;

                    // get directory
                    if (filename.IndexOf("\\") > -1)
                    {
                        filename = filename.Substring(filename.LastIndexOf("\\") + 1);
                        location = Path.GetDirectoryName(viewPresenter.MediaItem.Filename);

                    }

                    // display filename
                    if (File.Exists(viewPresenter.MediaItem.Filename))
                    {
                        this.linkLabelFilename.Text = filename;
                        this.linkLabelFilename.LinkColor = System.Drawing.Color.Blue;
                    }
                    else
                    {
                        // A missing file still shows its name inside the warning text, in red.
                        this.linkLabelFilename.Text = String.Format(GlobalStrings.FileNotFoundWarning, filename);
                        this.linkLabelFilename.LinkColor = System.Drawing.Color.Red;
                    }

                    // display path
                    if (Directory.Exists(location))
                    {
                        this.labelLocationPath.Text = location;
                        this.labelLocationPath.LinkColor = System.Drawing.Color.Blue;
                    }
                    else
                    {
                        this.labelLocationPath.Text = location;
                        this.labelLocationPath.LinkColor = System.Drawing.Color.Red;
                    }

                    // display categories
                    this.labelCategoriesList.Text = viewPresenter.BuildCateogyList();

                    // watch the file source
                    this.fileWatcher.Filter = filename;
                    // Set last so a path the watcher rejects, such as an empty one, throws only
                    // after every label is filled; the catch below absorbs it.
                    this.fileWatcher.Path = location;
                }
                catch (Exception)
                {
                    // possible errors: e.g. no file name, a non existent file, an invalid path (wrong characters)
                }
            }
        }

        private void UpdateControlState(bool enabled)
        {
            this.linkLabelFilename.Enabled = enabled;
            this.textBoxCaption.Enabled = enabled;
            this.textBoxDate.Enabled = enabled;
            this.textBoxDescription.Enabled = enabled;
            this.chkMarkPrivate.Enabled = enabled;
            this.labelCategoriesList.Enabled = enabled;
            this.buttonEditCategories.Enabled = enabled;
        }

        private void linkLabelFilename_LinkClicked(object sender, LinkLabelLinkClickedEventArgs args)
        {
            viewPresenter.OpenMediaItem();
        }

        private void labelLocationPath_LinkClicked(object sender, LinkLabelLinkClickedEventArgs args)
        {
            viewPresenter.OpenMediaDirectory();
        }

        private void buttonEdit_Click(object sender, EventArgs args)
        {
            viewPresenter.ShowCategoriesDialog();
            // Rebuilt after the dialog so the label shows the categories as they are once the
            // dialog closes.
            this.labelCategoriesList.Text = viewPresenter.BuildCateogyList();
        }

        private void textBoxCaption_Leave(object sender, EventArgs args)
        {
            if (CanSave)
                viewPresenter.UpdateMediaCaption(this.textBoxCaption.Text);
        }

        private void textBoxDescription_Leave(object sender, EventArgs args)
        {
            if (CanSave)
                viewPresenter.UpdateMediaDescription(this.textBoxDescription.Text);
        }

        private void chkMarkPrivate_CheckedChanged(object sender, EventArgs e)
        {
            if (CanSave)
                viewPresenter.UpdateMediaPrivate(chkMarkPrivate.Checked);
        }

        private void textBoxDate_Leave(object sender, EventArgs args)
        {
            if (CanSave)
                viewPresenter.UpdateMediaDate(this.textBoxDate.Text);
        }

        private void fileWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            // The designer sets SynchronizingObject to this control, so watcher events arrive on
            // the UI thread and can touch the labels.
            UpdateFileControls();
        }

        private void fileWatcher_Renamed(object sender, RenamedEventArgs e)
        {
            UpdateFileControls();
        }

    }
}
