using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using FTM.Shared;
using FTM.Shared.Controls.WatermarkMediaPanel;
using FTM.UI.Common;
using FTM.Media.Views;

namespace FTM.UI.MediaModule
{
    [ToolboxItem(false)]
    [SmartPart]
    public partial class MediaDetailsEditMediaView : UserControl, IMediaDetailsEditMediaView
    {
        MediaDetailsEditMediaViewPresenter viewPresenter;

        bool saveChanges;

        WatermarkMediaPanelVm _watermarkMediaPanelVm;

        #region Properties

        [CreateNew]
        public MediaDetailsEditMediaViewPresenter Presenter
        {
            set
            {
                viewPresenter = value; 
                viewPresenter.View = this;
                UpdateControlState(!viewPresenter.DataService.IsReadOnly && (viewPresenter.MediaItem != null));
            }
        }

        bool CanSave
        {
            get { return (saveChanges == true) && (viewPresenter.MediaItem != null); }
        }

        #endregion

        public MediaDetailsEditMediaView()
        {
            InitializeComponent();
            SetDisplayColors();
        }

        /// <summary>
        /// The watermark media panel allows people to upload their watermark (or have a sensible default) and a custom banner
        /// image
        /// </summary>
        void CreateWatermarkMediaPanel()
        {
            _watermarkMediaPanelVm = new WatermarkMediaPanelVm(viewPresenter.WorkItem);

            var watermarkMediaPanel = new FTM.Shared.Controls.WatermarkMediaPanel.WatermarkMediaPanel {DataContext = _watermarkMediaPanelVm};
            hostWatermarkMediaPanel.Child = watermarkMediaPanel;

            _watermarkMediaPanelVm.PropertyChanged += _watermarkMediaPanelVm_PropertyChanged;
        }

        void _watermarkMediaPanelVm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsMediaPrivate")
            {
                if (CanSave)
                {
                    viewPresenter.UpdateMediaPrivate(_watermarkMediaPanelVm.IsMediaPrivate);
                }
                return;
            }
        }

        #region Public Methods

        public void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            if ((info & ProgramSettingsInfoChanged.SettingsChanged.Display) != 0)
            {
                SetDisplayColors();
            }
            UpdateControlState(!viewPresenter.DataService.IsReadOnly && (viewPresenter.MediaItem != null));
        }

        public void UpdateView()
        {
            if (_watermarkMediaPanelVm == null)
            {
                CreateWatermarkMediaPanel();
            }
            UpdateControls();
        }

        public void ReceiveFocus()
        {
            // make sure the control has focus first
            textBoxCaption.Focus();
        }
        #endregion

        #region Implementation
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (viewPresenter != null)
                {
                    viewPresenter.Dispose();
                    viewPresenter = null;
                }

                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }

                if (_watermarkMediaPanelVm != null)
                {
                    _watermarkMediaPanelVm.PropertyChanged -= _watermarkMediaPanelVm_PropertyChanged;
                }
            }
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Updates the display colors and fonts from the settings
        /// </summary>
        void SetDisplayColors()
        {
            BackColor = FTM.Shared.Settings.Default.ControlLightColor;

            captionPanelMedia.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            captionPanelMedia.BorderColor = FTM.Shared.Settings.Default.GrayTextColor;
            captionPanelMedia.CaptionGradientBegin = FTM.Shared.Settings.Default.ControlDarkColor;
            captionPanelMedia.CaptionGradientEnd = FTM.Shared.Settings.Default.ControlDarkDarkColor;
        }

        /// <summary>
        /// Clears controls when no media is selected
        /// </summary>
        void ClearControls()
        {
            saveChanges = false;
            linkLabelFilename.Text = string.Empty;
            labelLocationPath.Text = string.Empty;
            textBoxCaption.Text = string.Empty;
            textBoxDate.Text = string.Empty;
            textBoxDescription.Text = string.Empty;
            _watermarkMediaPanelVm.IsMediaPrivate = false;
            _watermarkMediaPanelVm.MediaImagePath = string.Empty;
            labelCategoriesList.Text = string.Empty;
            RemoveAlbumWalkTranscriptView();
        }

        void RemoveAlbumWalkTranscriptView()
        {
            albumWalkTranscriptDeckWorkspace.Height = 0;
            captionPanelMedia.Height = this.Height;

            if (albumWalkTranscriptDeckWorkspace.ActiveSmartPart != null)
            {
                var smartPart = albumWalkTranscriptDeckWorkspace.ActiveSmartPart;
                albumWalkTranscriptDeckWorkspace.Close(smartPart);
                viewPresenter.WorkItem.Items.Remove(smartPart);
                smartPart.Dispose();
            }
        }

        /// <summary>
        /// Adds a media record album walk transcript view which allows you to edit the transcript of the media record if it is an image
        /// </summary>
        void AddAlbumWalkTranscriptView()
        {
            if (albumWalkTranscriptDeckWorkspace.ActiveSmartPart == null)
            {
                var view = viewPresenter.WorkItem.Items.AddNew<MediaDetailsAlbumWalkTranscriptView>("MediaDetailsAlbumWalkTranscriptView");
                view.MediaItem = viewPresenter.MediaItem;

                albumWalkTranscriptDeckWorkspace.Show(view);
            }
        }

        /// <summary>
        /// Updates the view
        /// </summary>
        void UpdateControls()
        {
            // clear everything
            ClearControls();

            UpdateControlState(!viewPresenter.DataService.IsReadOnly && (viewPresenter.MediaItem != null));

            if (viewPresenter.MediaItem != null)
            {
                saveChanges = false;
                textBoxCaption.Text = viewPresenter.MediaItem.Caption;
                textBoxDate.Text = viewPresenter.MediaItem.Date;
                textBoxDescription.Text = viewPresenter.MediaItem.Description;
                _watermarkMediaPanelVm.IsMediaPrivate = viewPresenter.MediaItem.IsPrivate;
                _watermarkMediaPanelVm.MediaImagePath = viewPresenter.MediaItem.Filename;

                UpdateFileControls();

                if (ImageUtils.IsTap(viewPresenter.MediaItem.Filename))
                {
                    AddAlbumWalkTranscriptView();
                }

                saveChanges = true;
            }
        }

        void UpdateFileControls()
        {
            if ((viewPresenter != null) && (viewPresenter.MediaItem != null))
            {
                try
                {
                    //see if this file is present
                    string path;
                    string dir = string.Empty;
                    path = viewPresenter.MediaItem.Filename;
                    if (path.IndexOf(@"\") > -1)
                    {
                        path = path.Substring(path.LastIndexOf(@"\") + 1);
                        dir = Path.GetDirectoryName(viewPresenter.MediaItem.Filename);
                    }

                    if (File.Exists(viewPresenter.MediaItem.Filename))
                    {
                        linkLabelFilename.Text = path;
                        linkLabelFilename.LinkColor = Color.Blue;
                    }
                    else
                    {
                        linkLabelFilename.Text = string.Format(GlobalStrings.FileNotFoundWarning, path);
                        linkLabelFilename.LinkColor = Color.Red;
                    }

                    if (Directory.Exists(dir))
                    {
                        labelLocationPath.Text = dir;
                        labelLocationPath.LinkColor = Color.Blue;
                    }
                    else
                    {
                        labelLocationPath.Text = dir;
                        labelLocationPath.LinkColor = Color.Red;
                    }

                    labelCategoriesList.Text = viewPresenter.BuildCateogyList();

                    if (viewPresenter.MediaItem.FileType == TaldaTor.Shared.Interfaces.FileTypeEnum.LinkedMedia)
                        return;

                    fileWatcher.Filter = path;
                    fileWatcher.Path = dir;
                }
                catch (Exception)
                {
                }
            }
        }

        void UpdateControlState(bool enabled)
        {
            linkLabelFilename.Enabled = enabled;
            textBoxCaption.Enabled = enabled;
            textBoxDate.Enabled = enabled;
            textBoxDescription.Enabled = enabled;
            hostWatermarkMediaPanel.Enabled = enabled;
            labelCategoriesList.Enabled = enabled;
            buttonEditCategories.Enabled = enabled;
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
            labelCategoriesList.Text = viewPresenter.BuildCateogyList();
        }

        private void textBoxCaption_Leave(object sender, EventArgs args)
        {
            if (CanSave)
            {
                viewPresenter.UpdateMediaCaption(textBoxCaption.Text);
            }
        }

        private void textBoxDescription_Leave(object sender, EventArgs args)
        {
            if (CanSave)
            {
                viewPresenter.UpdateMediaDescription(textBoxDescription.Text);
            }
        }

        private void textBoxDate_Leave(object sender, EventArgs args)
        {
            if (CanSave)
            {
                viewPresenter.UpdateMediaDate(textBoxDate.Text);
            }
        }

        private void fileWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            UpdateFileControls();
        }

        private void fileWatcher_Renamed(object sender, RenamedEventArgs e)
        {
            UpdateFileControls();
        }
        #endregion
    }
}
