/*
 * Shows one media item at a time. Images and documents go to the GdPicture viewer, files that
 * ImageUtils.IsAwalk accepts go to the embedded media player, and anything that fails to display
 * falls back to a file icon. The presenter holds the current media. DisplayMediaObject releases
 * the previous image and looks for a missing file when the data is writable, then DisplayImage
 * applies the stored zoom and picks a display path. Rotate, deskew and darkroom edits all write a
 * temporary file, ask the host (when one is set) to approve a CommandReplaceMedia, and refresh
 * thumbnail and cache. _imgID, _docType and _zoomPercentage are shared by the toolbar, zoom and
 * save code, so ReleasePictureControls resets them before each new item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Media.Imaging;
using FTM.Data;
using FTM.Data.Commands.Media;
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.Shared.Commands;
using FTM.Shared.Controls;
using FTM.UI.Common;
using GdPicture9;
using Microsoft.Practices.CompositeUI.Events;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using FTM.Media.Views.Internal;
using RestorePhotoLibrary;
using RestorePhotoLibrary.ViewModel;
using Settings = FTM.Shared.Settings;

namespace FTM.Media.Views
{
	/// <summary>
	/// Acts as the presenter's IMediaViewer and passes itself to the PhotoEffectManager it creates,
	/// which calls back into the darkroom methods near the end of the class.
	/// </summary>
	[SmartPart, ToolboxItem(false)]
	public class MediaViewer : UserControl, IMediaViewer, IPhotoEffectManagerCallback
	{

		#region Fields (14) 
		/// <summary>
		/// Injected through the Presenter setter and set to null on Dispose; most methods
		/// dereference it without checking.
		/// </summary>
		private MediaViewerPresenter _presenter;
		/// <summary>
		/// Last numeric zoom in percent, where 100 means actual size. It survives switches to the
		/// fit modes, so a resize can restore it.
		/// </summary>
		private double _zoomPercentage;
		/// <summary>
		/// True only while fit-image mode is active, so the resize handler re-fits the image
		/// instead of reapplying a percentage.
		/// </summary>
		private bool _fitToScreen;
		/// <summary>
		/// Format detected from the current file's bytes. It is UNKNOWN when nothing is loaded or
		/// an icon is shown, and it decides through IsEditableImageType whether rotate, deskew and
		/// darkroom are allowed.
		/// </summary>
		private DocumentFormat _docType;
		private GdPictureImaging _gdImaging;
		/// <summary>
		/// Handle of the in-memory GdPicture image. Zero means none: the viewer then shows the file
		/// directly and there is no bitmap to rotate or save.
		/// </summary>
		private int _imgID;
        private IPhotoEffectManager _photoEffectManager;
        private DarkroomPanelControl _darkroomPanelControl;
        private IMediaViewerHost _darkRoomPanelContainer;
        /// <summary>
        /// Delay before the darkroom panel hides after apply, cancel or revert, so the user can see
        /// the result first.
        /// </summary>
        private const int DarkRoomFadeDelayMsec = 750;
        /// <summary>
        /// GdViewer status values from this one up to PasswordErrorStatusLast make DisplayMediaFile
        /// show the password-required warning instead of the icon.
        /// </summary>
        private const int PasswordErrorStatusFirst = 502;
        private const int PasswordErrorStatusLast = 503;
        #endregion Fields 

        #region Constructors (1) 
        public MediaViewer()
		{
			InitializeComponent();

			// Set images for toolstrip
			buttonGotoFirst.Image = GlobalResources.Slide_MoveToFirst;
			buttonGotoPrev.Image = GlobalResources.Slide_MoveForward;
			buttonGotoNext.Image = GlobalResources.Slide_MoveBackward;
			buttonGotoLast.Image = GlobalResources.Slide_MoveToLast;
			buttonEdit.Image = GlobalResources.open_media_file;
			buttonRotateLeft.Image = GlobalResources.ImageRotateLeft;
			buttonRotateRight.Image = GlobalResources.ImageRotateRight;
            buttonDeskew.Image = GlobalResources.Deskew;
            buttonMagnify.Image = GlobalResources.view_media;
			buttonFitToScreen.Image = GlobalResources.ImageFitToScreen;
			buttonShowActualSize.Image = GlobalResources.ImageActualSize;
            
            // The order of these items matters: index 0 (fit image) and index 6 (100%) are
            // selected by position in the fit-to-screen and actual-size handlers.
            comboBoxZoom.Items.Add(GlobalStrings.ImageZoomFitImage);
			comboBoxZoom.Items.Add(GlobalStrings.ImageZoomFitWidth);
			comboBoxZoom.Items.Add(GlobalStrings.ImageZoomFitHeight);
			comboBoxZoom.Items.Add(GlobalStrings.ImageZoom25);
			comboBoxZoom.Items.Add(GlobalStrings.ImageZoom50);
			comboBoxZoom.Items.Add(GlobalStrings.ImageZoom75);
			comboBoxZoom.Items.Add(GlobalStrings.ImageZoom100);
			comboBoxZoom.Items.Add(GlobalStrings.ImageZoom150);
			comboBoxZoom.Items.Add(GlobalStrings.ImageZoom200);
			comboBoxZoom.Items.Add(GlobalStrings.ImageZoom300);
			comboBoxZoom.Items.Add(GlobalStrings.ImageZoom400);

			toolStrip.Renderer = new CaptionToolStripRendererDark();

            // A visibility change discards darkroom state without forcing a save; compare
            // WorkItem_Deactivated.
            VisibleChanged += MediaViewer_VisibleChanged;

			// SetDisplayColors also hides the darkroom host, so the viewer starts with the
			// darkroom closed.
			SetDisplayColors();
			UpdateToolStripWidth();

			// The licence is registered before the GdPictureImaging object is created.
			var gdLicenseManager = new GdPicture9.LicenseManager();
			gdLicenseManager.RegisterKEY("YOUR-GDPICTURE-LICENSE-KEY");
			_gdImaging = new GdPictureImaging();

			// Temporary mode needed in order to retrieve accurate scrollbars values on both GDI 32 and 64 bits
			gdImageViewer.ForceTemporaryModeForImage = true;
			// These run after InitializeComponent, so they override the designer's false values
			// for both flags.
			gdImageViewer.ForceTemporaryModeForPDF = true;
            // Deskew starts hidden. Only the modifier double-click in
            // panelMediaViewer_MouseDoubleClick makes it visible.
            buttonDeskew.Visible = false;

            // The effect manager receives this viewer for callbacks. The WPF panel binds to the
            // manager through DataContext and is created once and reused on every open.
            _photoEffectManager = new PhotoEffectManager(this);
            _darkroomPanelControl = new DarkroomPanelControl();
            _darkroomPanelControl.DataContext = _photoEffectManager;
        }

        #endregion Constructors

        #region Events (2) 
        /// <summary>
        /// Both events start with an empty handler, so Invoke never meets a null delegate even with
        /// no subscribers.
        /// </summary>
        public event Action DarkRoomOpening = () => { };
        public event Action<bool> DarkRoomClosed = (c) => { };
        #endregion Events 
        #region Properties (3) 
        /// <summary>
        /// Marked CreateNew for ObjectBuilder injection. The setter links the presenter back to
        /// this view and resets the darkroom when the work item deactivates.
        /// </summary>
        [CreateNew]
		public MediaViewerPresenter Presenter { set { _presenter = value; _presenter.View = this; _presenter.WorkItem.Deactivated += WorkItem_Deactivated; } }
		/// <summary>
		/// buttonMagnify uses CheckOnClick, so its Checked state is the magnifier mode.
		/// </summary>
		public bool IsMagnifierOn { get { return buttonMagnify.Checked; } }
        /// <summary>
        /// Re-entry guard for RotateImage and DeskewImage. It is cleared before a rotate or deskew
        /// begins and set again in their finally blocks, so a second click during a save is
        /// ignored.
        /// </summary>
        private bool _saveComplete = true;

        #endregion Properties 
        #region Methods (61) 

        // Public Methods
        private void WorkItem_Deactivated(object sender, EventArgs e)
        {
            // When the work item deactivates, pending darkroom edits are pushed through ForceDone
            // before the manager is cleared.
            DarkroomPanelReset(true);
        }

        private void MediaViewer_VisibleChanged(object sender, EventArgs e)
        {
            // Unlike deactivation, this clears the darkroom state without ForceDone.
            DarkroomPanelReset(false);
        }

        /// <summary>
        /// Disposes the presenter and designer components and shuts down the photo effect manager,
        /// then lets the base class dispose the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_presenter != null)
				{
					_presenter.Dispose();
					_presenter = null;
				}

				if (components != null)
				{
					components.Dispose();
					components = null;
				}

                if (_photoEffectManager != null)
                {
                    _photoEffectManager.Shutdown();
                }
            }
			base.Dispose(disposing);
		}

        /// <summary>
        /// Hides the base Focus with a method that only forwards to it.
        /// </summary>
        public new void Focus()
		{
			base.Focus();
		}
        /// <summary>
        /// Reads the current colour settings. PreferencesChanged calls it again when the colour
        /// preferences change.
        /// </summary>
        private void SetDisplayColors()
        {
			// MediaViewer
			BackColor = Settings.Default.ControlLightColor;

			// Panel (frame and caption)
			panelMediaViewer.BackColor = Settings.Default.ControlLightColor;
			panelMediaViewer.BorderColor = Settings.Default.GrayTextColor;
			panelMediaViewer.CaptionGradientBegin = Settings.Default.ControlDarkColor;
			panelMediaViewer.CaptionGradientEnd = Settings.Default.ControlDarkDarkColor;
			panelMediaViewer.CaptionForeColor = Settings.Default.GrayTextColorDark;
			panelMediaViewer.ForeColor = Settings.Default.ControlTextColor;

			// GDViewer
			gdImageViewer.BackColor = Settings.Default.ControlLightColor;
			gdImageViewer.ForeColor = Settings.Default.ControlTextColor;

			// Status Bar
			statusStrip.BackColor = Settings.Default.ControlLightColor;
            // Any colour refresh also closes the darkroom panel.
            HideDarkroomControl();
        }

        /// <summary>
        /// Opens the darkroom for the current media. It needs media with a non-empty file name and
        /// stops with a warning for read-only files.
        /// </summary>
        private void DisplayDarkroom()
        {
            if (_presenter.Media == null)
            {
                return;
            }

            try
            {
                string filename = _presenter.Media.Filename;
                if (string.IsNullOrEmpty(filename))
                {
                    return;
                }

                // FileInfo.Attributes throws when the file does not exist; the general catch below
                // then hides the darkroom.
                var fileInfo = new FileInfo(filename);
                if ((fileInfo.Attributes & FileAttributes.ReadOnly) > 0)
                {
                    MessageBox.Show(GlobalStrings.ChangeImageReadOnlyWarning, GlobalStrings.ChangeImageReadOnlyTitle, MessageBoxButtons.OK);
                    return;
                }

                // The panel is shown before the bitmap loads. An OutOfMemoryException only shows a
                // message and leaves the panel open, while any other failure hides it again.
                ShowDarkroomControl();
                _photoEffectManager.LoadBitmap(_presenter.Media);
            }
            catch (OutOfMemoryException oome)
            {
                MessageBox.Show(oome.Message);
            }
            catch (Exception)
            {
                HideDarkroomControl();
            }
        }

        /// <summary>
        /// Sizes the toolbar to its visible items and pins it to the caption's right edge. Example:
        /// visible widths 24+24+60 give 108+4=112; with a 500-pixel panel the strip sits at x=386,
        /// and the caption text gets the width up to that point.
        /// </summary>
        private void UpdateToolStripWidth()
		{
			// Update the toolstrip width and location
			int tslWidth = 0;
			foreach (object item in toolStrip.Items)
			{
				ToolStripItem toolStripItem = item as ToolStripItem;
				if (toolStripItem != null)
				{
					tslWidth += toolStripItem.Visible ? toolStripItem.Width : 0;
				}
			}

			toolStrip.Width = tslWidth + 4;
			toolStrip.Location = new Point(panelMediaViewer.Width - toolStrip.Width - 2, 1);
			panelMediaViewer.CaptionTextWidth = toolStrip.Left - panelMediaViewer.Left;
		}


		/// <summary>
		/// Colours are reapplied only when the ApplyColorsAndFonts flag is set, but the toolbar
		/// state is always recomputed.
		/// </summary>
		public void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
		{
			if ((info & ProgramSettingsInfoChanged.SettingsChanged.ApplyColorsAndFonts) == ProgramSettingsInfoChanged.SettingsChanged.ApplyColorsAndFonts)
			{
				SetDisplayColors();
			}
			if ((info & ProgramSettingsInfoChanged.SettingsChanged.ChangeMediaPath) == ProgramSettingsInfoChanged.SettingsChanged.ChangeMediaPath)
			{
                IDataService dataService = _presenter.WorkItem.Services.Get<IDataService>();
                if (dataService != null && !((IDbManagersProvider)((DataManager)dataService).NextDB).IsPrivitized)
				{
				}
			}

            UpdateToolStripControls();
		}

		/// <summary>
		/// A null media clears the caption; either way the toolbar is refreshed.
		/// </summary>
		public void DisplayImageCaption(IMedia media)
		{
			if (media != null)
			{
				panelMediaViewer.CaptionText = media.ToString();
			}
			else
			{
				panelMediaViewer.CaptionText = string.Empty;
			}

            UpdateToolStripControls();
        }

        /// <summary>
        /// Stores the media on the presenter first, so the toolbar refresh in the finally block
        /// sees the new item even after an early return.
        /// </summary>
        public void DisplayMediaObject(IMedia media)
		{
			try
			{
				_presenter.Media = media;

                // Releasing also clears the caption, so the caption is set after this call.
                ReleasePictureControls();

				// Change caption bar
				if (media != null)
				{
					panelMediaViewer.CaptionText = media.ToString();

					// For a missing file in a writable tree, the presenter is told and
					// FindMediaHelper may relocate it. If it is not found, or the data is
					// read-only, the viewer stays empty.
					if (!File.Exists(media.Filename))
					{
						if (!_presenter.DataService.IsReadOnly)
						{
							_presenter.MediaObjectMissing();

							if (!FindMediaHelper.FindMedia(_presenter.WorkItem, media))
							{
								return;
							}

							_presenter.MediaObjectChanged();
						}
						else
						{
							return;
						}
					}

					// Runs only when the file exists or was found; a null media leaves the viewer
					// cleared.
					DisplayImage();
				}
			}
			finally
			{
				UpdateToolStripControls();
			}
		}

        /// <summary>
        /// Recomputes every toolbar and status-bar item from the viewer's page state and the
        /// current file. Example: page 2 of 3 enables all four navigation buttons and shows "2/3";
        /// page 1 of 1 disables them all.
        /// </summary>
        private void UpdateToolStripControls()
		{
			// Get the number of pages
			int pageNumber = gdImageViewer.CurrentPage;
			int numPages = gdImageViewer.PageCount;

			// Enable or disable buttons
            bool fileExists = _presenter.Media != null && File.Exists(_presenter.Media.Filename);

            bool isAwalk = false;
            if (fileExists)
            {
                isAwalk = ImageUtils.IsAwalk(_presenter.Media.Filename);
            }

			buttonEdit.Enabled = fileExists && !isAwalk;
			buttonMagnify.Enabled = fileExists && !isAwalk;
			// Disabling the magnifier button also leaves magnifier mode, so the viewer is not
			// stuck in it.
			if (!buttonMagnify.Enabled)
			{
				TurnMagnifierOff();
			}

			buttonFitToScreen.Enabled = fileExists && !isAwalk;
			buttonShowActualSize.Enabled = fileExists && !isAwalk;
			comboBoxZoom.Enabled = fileExists && !isAwalk;

            // Requires an editable raster format and a database that is not privatized.
            bool allowRewriteImage = CanRewriteImages();

			// Update page controls
			buttonGotoFirst.Enabled = 1 < pageNumber;
			buttonGotoPrev.Enabled = 1 < pageNumber;
			buttonGotoNext.Enabled = 1 < numPages && pageNumber < numPages;
			buttonGotoLast.Enabled = 1 < numPages && pageNumber < numPages;
			labelPageNo.Text = $"{pageNumber}/{numPages}";

            // Update image edit controls
            buttonRotateLeft.Enabled = allowRewriteImage && (1 == numPages);
            buttonRotateRight.Enabled = allowRewriteImage && (1 == numPages);
            buttonDeskew.Enabled = allowRewriteImage && (1 == numPages);

            toolStripButtonDarkRoom.Enabled = fileExists && allowRewriteImage && (1 == numPages) && !isAwalk;

			// Update the size information
			lblFileSize.Text = string.Empty;
			lblImageSize.Text = string.Empty;
			if (fileExists)
			{
				var fileInfo = new FileInfo(_presenter.Media.Filename);
				if (fileInfo.Exists)
				{
					// Shows the size in kilobytes as a float; for example, 1536 bytes gives 1.5.
					lblFileSize.Text = string.Format(GlobalStrings.MediaFileSize, fileInfo.Length / 1024.0f);

					if (ImageUtils.IsImage(_presenter.Media.Filename) && _gdImaging != null)
					{
						lblImageSize.Text = string.Format(GlobalStrings.MediaImageSize, _gdImaging.GetWidth(_imgID), _gdImaging.GetHeight(_imgID));
					}
				}
			}
		}

		/// <summary>
		/// Frees the in-memory image in both the imaging object and the viewer, but only when a
		/// handle exists. It then resets format, handle and caption and hides the media player, so
		/// the next load starts from a clean state.
		/// </summary>
		public void ReleasePictureControls()
		{
            if (_imgID != 0)
            {
                _gdImaging.ReleaseGdPictureImage(_imgID);
                gdImageViewer.ReleaseGdPictureImage(_imgID);

                gdImageViewer.Clear();
                gdImageViewer.CloseDocument();
            }

            _docType = DocumentFormat.DocumentFormatUNKNOWN;
			_imgID = 0;
			panelMediaViewer.CaptionText = string.Empty;

            this._alphaMediaPlayer.Visible = false;
        }

		// Private Methods
		private void DisplayImage()
		{
            if (_presenter.Media == null)
            {
                return;
            }

            bool showIcon = true;
            try
            {
                string filename = _presenter.Media.Filename;
                if (File.Exists(filename))
                {
                    SetImageZoom(_presenter.MediaSize);
                    showIcon = !DisplayMediaFile(filename);
                }
            }
            catch
            {
                showIcon = true;
            }

            if (showIcon)
			{
				DisplayIcon();
			}

			UpdateToolStripControls();
		}

        /// <summary>
        /// Returns true when the file was displayed. Player files skip the stream sniffing. Other
        /// files are opened read-only, their format is detected from the bytes, and only editable
        /// raster formats are loaded as an in-memory image.
        /// </summary>
        private bool DisplayMediaFile(string filename)
        {
            _alphaMediaPlayer.Visible = false;
            if (ImageUtils.IsAwalk(filename))
            {
                try
                {
                    gdImageViewer.Visible = false;
                    _alphaMediaPlayer.Visible = true;
                    _alphaMediaPlayer.DisplayMedia(_presenter.Media);
                    return true;
                }
                catch (Exception)
                {

                }
                // Reached only when the player threw; the caller then shows the icon.
                return false;
            }
            else
            {
                using (var fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    try
                    {
                        _docType = _gdImaging.GetDocumentFormatFromStream(fileStream);
                        if (_docType == DocumentFormat.DocumentFormatUNKNOWN)
                        {
                            // Returning here still runs the finally block, so the viewer becomes
                            // visible for the icon that follows.
                            return false;
                        }

                        if (IsEditableImageType(_docType))
                        {
                            _imgID = _gdImaging.CreateGdPictureImageFromStream(fileStream);
                        }
                        // Formats outside IsEditableImageType, such as documents, keep _imgID at
                        // zero and are rendered by the viewer straight from the path.
                        if (_imgID == 0)
                        {
                            gdImageViewer.DisplayFromFile(filename);
                        }
                        else
                        {
                            gdImageViewer.DisplayFromGdPictureImage(_imgID);
                        }
                    }
                    catch
                    {
                        fileStream.Close();
                    }
                    finally
                    {
                        _alphaMediaPlayer.Visible = false;
                        gdImageViewer.Visible = true;
                    }
                }
                // The status is read after the stream is closed and reflects the last display
                // call.
                GdPictureStatus status = gdImageViewer.GetStat();
                switch ((int)status)
                {
                    case PasswordErrorStatusFirst:
                    case PasswordErrorStatusLast:
                        MessageBox.Show(String.Format("{0}\n\n{1}", GlobalStrings.ValidPasswordRequired, filename),
                            GlobalStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    default:
                        // Any status other than OK makes the caller show the icon instead.
                        return (gdImageViewer.GetStat() == GdPictureStatus.OK);
                }
            }
        }

        /// <summary>
        /// Shows an icon instead of the document. It tries the shared media icon first; if that
        /// throws, it extracts the file's own icon and caches it by extension. Either icon is shown
        /// at 150%.
        /// </summary>
        private bool DisplayIcon()
		{
			// No document or the document failed to display, use the icon
			if (_presenter.Media != null)
			{
				try
				{
					Image icon = FTM.Shared.Controls.ImageProcessing.ImageUtils.GetMediaIcon(_presenter.Media, false);
					if (icon is Bitmap)
					{
						gdImageViewer.DisplayFromBitmap(icon as Bitmap);
						gdImageViewer.Zoom = 1.5;
					}
				}
				catch (Exception)
				{
					// Get the icon from the file directly
					try
					{
						Image icon = FTM.Shared.Controls.ImageProcessing.ImageUtils.ExtractIcon(_presenter.Media.Filename);
						if (icon != null)
						{
							FTM.Shared.Controls.ImageProcessing.ImageUtils.UpdateIconCache(Path.GetExtension(_presenter.Media.Filename), icon);
							gdImageViewer.DisplayFromBitmap((Bitmap)icon);
							gdImageViewer.Zoom = 1.5;
						}
					}
					catch (Exception)
					{
					}
				}
				// Resetting the format to UNKNOWN makes CanRewriteImages false, so the edit
				// buttons are disabled while an icon is shown.
				_docType = DocumentFormat.DocumentFormatUNKNOWN;
			}
			return (gdImageViewer.GetStat() == GdPictureStatus.OK);
		}

		/// <summary>
		/// Named fit modes are matched against the localized strings. Anything else is treated as a
		/// percentage: "150%" becomes 150, which gives viewer zoom 1.5 and the text "150%". Text
		/// that does not parse keeps the previous _zoomPercentage.
		/// </summary>
		private void SetImageZoom(string zoom)
		{
			if (zoom == GlobalStrings.ImageZoomFitImage)
			{
				// Fit page
				_fitToScreen = true;
				gdImageViewer.SetZoomFitViewer();
				comboBoxZoom.Text = zoom;
			}
			else if (zoom == GlobalStrings.ImageZoomFitWidth)
			{
				// Fit page width
				_fitToScreen = false;
				gdImageViewer.SetZoomWidthViewer();
				comboBoxZoom.Text = zoom;
			}
			else if (zoom == GlobalStrings.ImageZoomFitHeight)
			{
				// Fit page height
				_fitToScreen = false;
				gdImageViewer.SetZoomHeightViewer();
				comboBoxZoom.Text = zoom;
			}
			else
			{
				// Zoom percentage
				if (zoom.Contains("%"))
				{
					zoom = zoom.Replace("%", string.Empty);
				}

				double percentage;
				if (double.TryParse(zoom, out percentage))
				{
					_zoomPercentage = percentage;
				}

				_fitToScreen = false;
				SetImageZoomPercent(_zoomPercentage);

				comboBoxZoom.Text = $"{_zoomPercentage}%";
			}

			comboBoxZoom.SelectedItem = zoom;
		}

		/// <summary>
		/// Converts percent to the viewer's factor; 150 becomes 1.5.
		/// </summary>
		private void SetImageZoomPercent(double percentage)
		{
			_zoomPercentage = percentage;
			gdImageViewer.Zoom = (float)percentage / 100;
		}

        /// <summary>
        /// Rotates the in-memory image and writes it to a temporary path, then replaces the
        /// original through a CommandReplaceMedia approved by the host. An exception reloads the
        /// file from disk, which drops the in-memory rotation.
        /// </summary>
        public void RotateImage(RotateFlipType angle)
        {
            if (!CanRewriteImages())
            {
                return;
            }

            if (_presenter.Media != null)
            {
                if (!string.IsNullOrEmpty(_presenter.Media.Filename))
                {
                    var fileInfo = new FileInfo(_presenter.Media.Filename);
                    if ((fileInfo.Attributes & FileAttributes.ReadOnly) > 0)
                    {
                        MessageBox.Show(GlobalStrings.RotateImageReadOnlyWarning, GlobalStrings.RotateImageReadOnlyTitle, MessageBoxButtons.OK);
                        return;
                    }

                    // Ignores the call while another rotate or deskew is saving.
                    if (!_saveComplete)
                    {
                        return;
                    }

                    _saveComplete = false;
                    try
                    {
                        this.Cursor = Cursors.WaitCursor;
                        _gdImaging.Rotate(_imgID, angle);

                        var updatedPath = CommandReplaceMedia.GetTempFilePath(_presenter.Media.Filename);
                        SaveImage(updatedPath);
                        // The save's result is read from the imaging object's status, because
                        // SaveImage reports success for any supported format.
                        if (_gdImaging.GetStat() != GdPictureStatus.OK)
                        {
                            MessageBox.Show(_gdImaging.GetStat().ToString());
                        }
                        else
                        {
                            CommandReplaceMedia command = new CommandReplaceMedia(updatedPath, fileInfo.FullName);
                            if (DarkRoomPanelContainer != null)
                            {
                                MediaViewerHostResponse response = DarkRoomPanelContainer.ApproveChanges(_presenter.Media, command);
                                switch (response)
                                {
                                    // On Decline the temporary file is deleted and the original is
                                    // left untouched.
                                    case MediaViewerHostResponse.Decline:
                                        command = null;
                                        try { File.Delete(updatedPath); }
                                        catch { }
                                        break;
                                    case MediaViewerHostResponse.TakeOwnership:
                                        // Returning here still runs the finally block, but skips
                                        // the redisplay, thumbnail and cache refresh, leaving them
                                        // to the host.
                                        return;
                                    case MediaViewerHostResponse.Approve:
                                        command.Execute();
                                        break;
                                }
                            }

                            // When the save succeeded, the in-memory result is shown whatever the
                            // host answered.
                            gdImageViewer.DisplayFromGdPictureImage(_imgID);
                        }

                        // Update DB thumbnail
                        FTM.Shared.Controls.ImageProcessing.ImageUtils.RefreshThumbnail(_presenter.Media);
                        MediaCache.UpdateMedia(_presenter.Media);

                        _presenter.MediaObjectContentChanged();
                    }
                    catch (Exception)
                    {
                        DisplayImage();
                    }
                    finally
                    {
                        _saveComplete = true;
                        this.Cursor = Cursors.Default;
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as RotateImage, with AutoDeskew in place of the rotation; at the end it calls
        /// MediaObjectChanged rather than MediaObjectContentChanged.
        /// </summary>
        public void DeskewImage()
        {
            if (!CanRewriteImages())
            {
                return;
            }

            if (_presenter.Media != null)
            {
                if (!string.IsNullOrEmpty(_presenter.Media.Filename))
                {
                    var fileInfo = new FileInfo(_presenter.Media.Filename);
                    if ((fileInfo.Attributes & FileAttributes.ReadOnly) > 0)
                    {
                        MessageBox.Show(GlobalStrings.RotateImageReadOnlyWarning, GlobalStrings.RotateImageReadOnlyTitle, MessageBoxButtons.OK);
                        return;
                    }

                    if (!_saveComplete)
                    {
                        return;
                    }

                    _saveComplete = false;
                    try
                    {
                        this.Cursor = Cursors.WaitCursor;
                        _gdImaging.AutoDeskew(_imgID);

                        var updatedPath = CommandReplaceMedia.GetTempFilePath(_presenter.Media.Filename);

                        SaveImage(updatedPath);
                        if (_gdImaging.GetStat() != GdPictureStatus.OK)
                        {
                            MessageBox.Show(_gdImaging.GetStat().ToString());
                        }
                        else
                        {
                            CommandReplaceMedia command = new CommandReplaceMedia(updatedPath, fileInfo.FullName);
                            if (DarkRoomPanelContainer != null)
                            {
                                MediaViewerHostResponse response = DarkRoomPanelContainer.ApproveChanges(_presenter.Media, command);
                                switch (response)
                                {
                                    case MediaViewerHostResponse.Decline:
                                        command = null;
                                        try { File.Delete(updatedPath); }
                                        catch { }
                                        break;
                                    case MediaViewerHostResponse.TakeOwnership:
                                        return;
                                    case MediaViewerHostResponse.Approve:
                                        command.Execute();
                                        break;
                                }
                            }

                            gdImageViewer.DisplayFromGdPictureImage(_imgID);
                        }

                        // Update DB thumbnail
                        FTM.Shared.Controls.ImageProcessing.ImageUtils.RefreshThumbnail(_presenter.Media);
                        MediaCache.UpdateMedia(_presenter.Media);

                        _presenter.MediaObjectChanged();
                    }
                    catch (Exception)
                    {
                        DisplayImage();
                    }
                    finally
                    {
                        _saveComplete = true;
                        this.Cursor = Cursors.Default;
                    }
                }
            }
        }


        /// <summary>
        /// The six raster formats GdPicture can load, edit and save here. Every other format is
        /// shown read-only.
        /// </summary>
        private bool IsEditableImageType(DocumentFormat docType)
        {
            switch (docType)
            {
                case DocumentFormat.DocumentFormatBMP:
                case DocumentFormat.DocumentFormatJPEG:
                case DocumentFormat.DocumentFormatGIF:
                case DocumentFormat.DocumentFormatPNG:
                case DocumentFormat.DocumentFormatTIFF:
                case DocumentFormat.DocumentFormatJ2K:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// False when the format is not editable or no IDataService is registered; otherwise true
        /// unless the database is privatized.
        /// </summary>
        private bool CanRewriteImages()
        {
            if (IsEditableImageType(_docType))
            {
                IDataService dataService = _presenter.WorkItem.Services.Get<IDataService>();
                if (dataService != null)
                {
                    return !((IDbManagersProvider)((DataManager)dataService).NextDB).IsPrivitized;
                }
            }

            return false;
        }

        /// <summary>
        /// Overwrites the media's own file, but only when rewriting is allowed.
        /// </summary>
        private bool SaveImage()
        {
            if (!CanRewriteImages())
            {
                return false;
            }

            return SaveImage(_presenter.Media.Filename);
        }

        /// <summary>
        /// Writes the in-memory image in its detected format and returns false for any other
        /// format. True means only that a save was attempted; callers check _gdImaging.GetStat().
        /// </summary>
        private bool SaveImage(string filename)
        {
            switch (_docType)
            {
                case DocumentFormat.DocumentFormatBMP:
                    // Bitmap (Bitmap, Bitmap1, Bitmap8)
                    _gdImaging.SaveAsBMP(_imgID, filename);
                    break;
                case DocumentFormat.DocumentFormatGIF:
                    // Graphics Interchange (Cannot set JPEG compression)
                    _gdImaging.SaveAsGIF(_imgID, filename);
                    break;
                case DocumentFormat.DocumentFormatJ2K:
                    // JPeg 2000
                    _gdImaging.SaveAsJ2K(_imgID, filename);
                    break;
                case DocumentFormat.DocumentFormatJPEG:
                    // JPEG
                    using (FileStream fileStream = new FileStream(filename, FileMode.CreateNew))
                    {
                        // FileMode.CreateNew throws when the target exists, so the path must be
                        // fresh, as the temporary paths from CommandReplaceMedia are expected to
                        // be. JPEG is saved at quality 100.
                        _gdImaging.SaveAsStream(_imgID, fileStream, DocumentFormat.DocumentFormatJPEG, 100);
                    }
                    break;
                case DocumentFormat.DocumentFormatPNG:
                    // Portable Network Graphics (Cannot set JPEG compression)
                    _gdImaging.SaveAsPNG(_imgID, filename);
                    break;
                case DocumentFormat.DocumentFormatTIFF:
                    // Tagged Image File Format
                    TiffCompression compression = _gdImaging.GetTiffCompression(_imgID);
                    // PackBits images are stored with LZW compression
                    _gdImaging.SaveAsTIFF(_imgID, filename, (compression == TiffCompression.TiffCompressionPACKBITS ? TiffCompression.TiffCompressionLZW : compression));
                    break;
                default:
                    return false;
            }

            return true;
        }
        #endregion Methods 



        #region Event Handlers (22) 

        private void buttonGotoFirst_Click(object sender, EventArgs e)
		{
			gdImageViewer.DisplayFirstPage();
		}

		private void buttonGotoPrev_Click(object sender, EventArgs e)
		{
			gdImageViewer.DisplayPreviousPage();
		}

		private void buttonGotoNext_Click(object sender, EventArgs e)
		{
			gdImageViewer.DisplayNextPage();
		}

		private void buttonGotoLast_Click(object sender, EventArgs e)
		{
			gdImageViewer.DisplayLastPage();
		}

		/// <summary>
		/// Hands the current media to the presenter to open.
		/// </summary>
		private void buttonEdit_Click(object sender, EventArgs e)
		{
			_presenter.OpenMedia();
		}

		private void buttonRotateRight_Click(object sender, EventArgs e)
		{
			// Rotate90FlipNone turns the image clockwise; the left button uses Rotate270FlipNone,
			// the counter-clockwise quarter turn.
			RotateImage(RotateFlipType.Rotate90FlipNone);
		}

		private void buttonRotateLeft_Click(object sender, EventArgs e)
		{
			RotateImage(RotateFlipType.Rotate270FlipNone);
		}

		private void buttonDeskew_Click(object sender, EventArgs e)
		{
			DeskewImage();
		}

		private void buttonMagnify_Click(object sender, EventArgs e)
		{
			// CheckOnClick flips Checked before Click fires, so Checked already holds the new
			// state here. Focus moves to the viewer so the mode takes effect there.
			gdImageViewer.MouseMode = buttonMagnify.Checked ? ViewerMouseMode.MouseModeMagnifier : ViewerMouseMode.MouseModePan;
			gdImageViewer.Focus();
		}

		private void buttonFitToScreen_Click(object sender, EventArgs e)
		{
			_fitToScreen = true;
			gdImageViewer.SetZoomFitViewer();
			// Index 0 is the fit-image item. A change of index raises SelectedIndexChanged, which
			// reapplies the zoom and stores it on the presenter.
			comboBoxZoom.SelectedIndex = 0;
		}

		private void buttonShowActualSize_Click(object sender, EventArgs e)
		{
			_fitToScreen = false;
			SetImageZoomPercent(100);
			// Index 6 is the 100% item.
			comboBoxZoom.SelectedIndex = 6;
		}

		/// <summary>
		/// Stores the choice as MediaSize, which DisplayImage reapplies to the next item.
		/// </summary>
		private void comboBoxZoom_SelectedIndexChanged(object sender, EventArgs e)
		{
			SetImageZoom(comboBoxZoom.SelectedItem.ToString());
			_presenter.MediaSize = comboBoxZoom.SelectedItem.ToString();
		}

		/// <summary>
		/// Lets typed text take effect when focus leaves the box. Named modes and numbers with or
		/// without "%" are both accepted, and the raw text is stored on the presenter.
		/// </summary>
		private void comboBoxZoom_Leave(object sender, EventArgs e)
		{
			// Update the zoom percentage
			double percentage;
			if (double.TryParse(comboBoxZoom.Text.TrimEnd('%'), out percentage))
			{
				_zoomPercentage = Math.Round(percentage, 1);
			}

			SetImageZoom(comboBoxZoom.Text);
			_presenter.MediaSize = comboBoxZoom.Text;
		}

        private void captionPanelArtifactDetails_SizeChanged(object sender, EventArgs e)
        {
            UpdateToolStripWidth();
        }

        /// <summary>
        /// Reapplies the active zoom mode after a resize, so fit-image, fit-width and fit-height
        /// keep fitting; otherwise the stored percentage is reapplied. The null checks cover
        /// resizes before a presenter or media exists.
        /// </summary>
        private void captionPanelArtifactDetails_Resize(object sender, EventArgs e)
        {
            UpdateToolStripWidth();
            if (_presenter != null && _presenter.Media != null)
            {
                if (File.Exists(_presenter.Media.Filename))
                {
                    if (_fitToScreen)
                    {
                        gdImageViewer.SetZoomFitViewer();
                        comboBoxZoom.SelectedIndex = 0;
                    }
                    else if (comboBoxZoom.SelectedItem?.ToString() == GlobalStrings.ImageZoomFitWidth)
                    {
                        _fitToScreen = false;
                        gdImageViewer.SetZoomWidthViewer();
                    }
                    else if (comboBoxZoom.SelectedItem?.ToString() == GlobalStrings.ImageZoomFitHeight)
                    {
                        _fitToScreen = false;
                        gdImageViewer.SetZoomHeightViewer();
                    }
                    else
                    {
                        SetImageZoomPercent(_zoomPercentage);
                    }
                }
                else
                {
                    SetImageZoomPercent(_zoomPercentage);
                }
            }
        }

        private void gdImageViewer_Click(object sender, EventArgs e)
        {
            // Gives the viewer focus so mouse-wheel zoom reaches it.
            gdImageViewer.Focus();
        }

        /// <summary>
        /// Custom zoom, for example from the mouse wheel, is shown as a rounded percentage (a
        /// factor of 1.254 shows "125%") and stored as MediaSize.
        /// </summary>
        private void gdImageViewer_AfterZoomChange()
		{
			if (gdImageViewer.ZoomMode == ViewerZoomMode.ZoomModeCustom)
			{
				// Remove zoom mode from combobox but don't change it.
				comboBoxZoom.Text = $"{gdImageViewer.Zoom * 100:N0}%";
				_presenter.MediaSize = comboBoxZoom.Text;
			}
		}

		/// <summary>
		/// Caps zoom at a factor of 10 (1000%), or 6 for icon files; a larger requested zoom is
		/// clamped to the cap.
		/// </summary>
		private void gdImageViewer_BeforeZoomChange()
		{
			int maxZoom = 10;
			if (_docType == DocumentFormat.DocumentFormatICO)
			{
				maxZoom = 6;
			}

			if (maxZoom < gdImageViewer.Zoom)
			{
				gdImageViewer.Zoom = maxZoom;
			}
		}

        private void _alphaMediaPlayer_PageDisplayed(object sender, EventArgs e)
        {
            // Player content has no pages, so paging controls are hidden.
            UpdatePageControls(false);
        }

        private void gdImageViewer_PageDisplayed()
		{
			// Paging controls appear only for documents with more than one page.
			bool showPaging = 1 < gdImageViewer.PageCount;
            UpdatePageControls(showPaging);
        }

        /// <summary>
        /// Showing or hiding items changes the toolbar width, so the width is recomputed after the
        /// enabled state.
        /// </summary>
        private void UpdatePageControls(bool showPaging)
		{
			buttonGotoFirst.Visible = showPaging;
			buttonGotoPrev.Visible = showPaging;
			labelPageNo.Visible = showPaging;
			buttonGotoNext.Visible = showPaging;
			buttonGotoLast.Visible = showPaging;
			sepPdfEdit.Visible = showPaging;

			UpdateToolStripControls();
			UpdateToolStripWidth();
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Escape is consumed only while the magnifier is on; every other key goes to the base
			// handling.
			if ((keyData == Keys.Escape) && IsMagnifierOn)
			{
				TurnMagnifierOff();
				return true;
			}

			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Does nothing when the magnifier is already off; otherwise unchecks it and returns the
		/// viewer to pan mode.
		/// </summary>
		public void TurnMagnifierOff()
		{
			if (!IsMagnifierOn)
			{
				return;
			}

			// Turn magnify mode off
			buttonMagnify.Checked = false;
			gdImageViewer.MouseMode = ViewerMouseMode.MouseModePan;
		}

		private void panelMediaViewer_MouseDoubleClick(object sender, MouseEventArgs e)
		{
            // HasFlag with the combined value requires Shift, Control and Alt all held. The
            // double-click must also land within 10 pixels of the panel's top-left corner to show
            // deskew.
            if (ModifierKeys.HasFlag(Keys.Shift | Keys.Control | Keys.Alt))
            {
                if (e.X < 10 && e.Y < 10)
                {
                    buttonDeskew.Enabled = true;
                    buttonDeskew.Visible = true;
                }
            }
		}

        private void buttonDarkroom_Click(object sender, EventArgs e)
        {
            DisplayDarkroom();
        }

        /// <summary>
        /// Choosing another media item forces pending darkroom edits to complete, then closes the
        /// panel.
        /// </summary>
        public void MediaSelected(IMedia media)
        {
            DarkroomPanelReset(true);
        }

        /// <summary>
        /// Async void, so exceptions after the await are swallowed here. The await resumes on the
        /// UI thread through the WinForms synchronization context, which keeps the control access
        /// safe to make.
        /// </summary>
        private async void CloseDarkRoomWithDelay(bool mediaChanged, int msecDelay)
        {
            // When the in-control host is already hidden, the method returns without raising
            // DarkRoomClosed.
            if (elementHost != null && !elementHost.Visible)
            {
                return;
            }

            // To allow access for the user to view any changes before turning off darkroom
            await System.Threading.Tasks.Task.Delay(msecDelay);

            try
            {
                HideDarkroomControl();
                DarkRoomClosed.Invoke(mediaChanged);
            }
            catch (Exception)
            {

            }
        }

        #endregion Event Handlers 

        #region Darkroom layout and connections

        /// <summary>
        /// With true the manager finishes pending edits through ForceDone before clearing; with
        /// false they are discarded. The panel is hidden in both cases.
        /// </summary>
        public void DarkroomPanelReset(bool forceSavingChanges)
        {
            if (_photoEffectManager != null)
            {
                if (forceSavingChanges)
                {
                    _photoEffectManager.ForceDone();
                }
                _photoEffectManager.Clear();
            }

            HideDarkroomControl();
        }

        /// <summary>
        /// Raises DarkRoomOpening and resets preview mode. It then attaches the shared panel to the
        /// local ElementHost only if it is not already shown; without one it asks the outer host to
        /// display it.
        /// </summary>
        private void ShowDarkroomControl()
        {
            DarkRoomOpening.Invoke();

            _darkroomPanelControl.ResetPreviewMode();

            if (elementHost != null)
            {
                // WF mode
                if (!elementHost.Visible || elementHost.Child == null)
                {
                    elementHost.Child = _darkroomPanelControl;
                    elementHost.Visible = true;
                }
            }
            else if (DarkRoomPanelContainer != null)
            {
                DarkRoomPanelContainer.ShowElementHost(_darkroomPanelControl);
            }
        }

        /// <summary>
        /// Detaching Child frees the single panel instance so it can be attached again on the next
        /// open.
        /// </summary>
        private void HideDarkroomControl()
        {
            if (elementHost != null)
            {
                // Winforms mode
                if (elementHost.Visible)
                {
                    elementHost.Visible = false;
                    elementHost.Child = null;
                }
            }
            else if (DarkRoomPanelContainer != null)
            {
                DarkRoomPanelContainer.HideElementHost();
            }
        }

        /// <summary>
        /// Optional outer host. When set, it approves or takes over every file replacement and can
        /// display the panel in place of the local ElementHost.
        /// </summary>
        public IMediaViewerHost DarkRoomPanelContainer
        {
            get { return _darkRoomPanelContainer; }
            set { _darkRoomPanelContainer = value; }
        }

        /// <summary>
        /// Saves the darkroom result to a temporary file and replaces the media file. With no host,
        /// or after Approve, this happens inside a CommandEditMedia scope.
        /// </summary>
        public void ApplyChanges(IMedia media, BitmapSource newBitmap)
        {
            bool mediaChanged = true;
            try
            {
                // The darkroom closes on a delay in the finally block below. Even when this method
                // returns early, the panel still fades out and DarkRoomClosed fires with true.
                if (media == null)
                {
                    return;
                }

                if (!CanRewriteImages())
                {
                    return;
                }

                var updatedPath = CommandReplaceMedia.GetTempFilePath(media.Filename);

                newBitmap.Save(updatedPath);

                var command = new CommandReplaceMedia(updatedPath, media.Filename);

                if (DarkRoomPanelContainer != null)
                {
                    MediaViewerHostResponse response = DarkRoomPanelContainer.ApproveChanges(media, command);
                    switch (response)
                    {
                        case MediaViewerHostResponse.Decline:
                            command = null;
                            try { File.Delete(updatedPath); }
                            catch { }
                            // Decline deletes the temporary file; TakeOwnership leaves it to the
                            // host.
                            return;
                        case MediaViewerHostResponse.TakeOwnership:
                            return;
                        case MediaViewerHostResponse.Approve:
                            break;
                    }
                }

                using (CommandEditMedia editMediaCommands = new CommandEditMedia())
                {
                    command.Execute();
                    editMediaCommands.Add(command);
                    // Note: Now do the cleanup after adding to the boundary command (since file can all be rollback anyways).
                    ApplyMediaChanges(media);
                }
            }
            catch (Exception ex)
            {
                // A failure reports the message and closes the darkroom with mediaChanged false.
                mediaChanged = false;
                MessageBox.Show(ex.Message);
            }
            finally
            {
                CloseDarkRoomWithDelay(mediaChanged, DarkRoomFadeDelayMsec);
            }
        }

        /// <summary>
        /// Closes after the fade delay and reports that nothing changed.
        /// </summary>
        public void Cancel()
        {
            CloseDarkRoomWithDelay(false, DarkRoomFadeDelayMsec);
        }

        public void ShowHelp()
        {
            HelpUtility.ShowHelp(Utils.GetHelpFilePath(), HelpNavigator.Topic, "/z_CS_Help/Darkroom.htm");
        }

        /// <summary>
        /// Restores the darkroom backup if one exists. The close is scheduled first with
        /// mediaChanged true, so it happens even when the method returns early or throws. Any host
        /// answer other than Approve leaves the file as it is, and exceptions are swallowed.
        /// </summary>
        public void RevertToOriginal(IMedia media)
        {
            try
            {
                CloseDarkRoomWithDelay(true, DarkRoomFadeDelayMsec);

                if (media == null)
                {
                    return;
                }

                if (!CanRewriteImages())
                {
                    return;
                }

                string filePath = media.Filename;
                if (FileUtils.DarkroomBackupPhotoExists(filePath))
                {
                    var command = new CommandRevertMedia(filePath);

                    if (DarkRoomPanelContainer != null
                        && MediaViewerHostResponse.Approve != DarkRoomPanelContainer.ApproveChanges(media, command))
                    {
                        return;
                    }

                    using (CommandEditMedia editMediaCommands = new CommandEditMedia())
                    {
                        command.Execute();
                        ApplyMediaChanges(media);
                        editMediaCommands.Add(command);

                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reloads the cached image and thumbnail. Only when it is the same instance the presenter
        /// shows does it also notify the presenter and redisplay it.
        /// </summary>
        private void ApplyMediaChanges(IMedia media)
        {
            if (media == null)
            {
                return;
            }

            MediaCache.LoadImage(media);
            FTM.Shared.Controls.ImageProcessing.ImageUtils.RefreshThumbnail(media);

            if (_presenter != null && _presenter.Media == media)
            {
                _presenter.MediaObjectContentChanged();
                if (_presenter.View != null)
                {
                    _presenter.View.DisplayMediaObject(media);
                }
            }
        }

        /// <summary>
        /// Reports whether a darkroom backup exists, treating any error as false.
        /// </summary>
        public bool HasOriginalBitmap(IMedia media)
        {
            if (media == null)
            {
                return false;
            }

            try
            {
                return FileUtils.DarkroomBackupPhotoExists(media.Filename);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// IgnoreImageCache forces a fresh read of a backup that may have changed. OnLoad decodes
        /// the whole file at once, so the file is not kept open after return. Errors give null.
        /// </summary>
        public BitmapSource GetOriginalBitmap(IMedia media)
        {
            if (media == null)
            {
                return null;
            }

            try
            {
                if (!FileUtils.DarkroomBackupPhotoExists(media.Filename))
                {
                    return null;
                }

                return BitmapFrame.Create(new Uri(FileUtils.GetDarkroomBackupPhotoPath(media.Filename), UriKind.Absolute),
                    BitmapCreateOptions.IgnoreImageCache, BitmapCacheOption.OnLoad);
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion

        #region Component Designer generated code

        private IContainer components;
        public CaptionPanel panelMediaViewer;
        private ToolTip toolTip;
        public GdViewer gdImageViewer;
        /// <summary>
        /// Created as AlphaMediaPlayerWpf and docked to fill the panel; it is visible only for
        /// files the player handles.
        /// </summary>
        private AlphaPlayerBase _alphaMediaPlayer;
        private ToolStrip toolStrip;
        private ToolStripLabel labelPageNo;
        private ToolStripButton buttonGotoNext;
        private ToolStripButton buttonGotoLast;
        private ToolStripSeparator sepPdfEdit;
        private ToolStripButton buttonEdit;
        private ToolStripSeparator sepEditRotate;
        private ToolStripSeparator sepRotateZoom;
        private ToolStripButton buttonFitToScreen;
        private ToolStripButton buttonShowActualSize;
        private ToolStripComboBox comboBoxZoom;
        private ToolStrip miniToolStrip;
        public ToolStripButton buttonRotateRight;
        public ToolStripButton buttonRotateLeft;
        private ToolStripButton buttonMagnify;
        public ToolStripButton buttonDeskew;
        private ToolStripSeparator toolStripSeparator2;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel lblImageSize;
        private ToolStripStatusLabel lblFileSize;
        private ToolStripButton buttonGotoFirst;
        private ToolStripButton buttonGotoPrev;
        private ToolStripButton toolStripButtonDarkRoom;
        private ToolStripSeparator toolStripSeparator1;
        /// <summary>
        /// Local host for the WPF darkroom panel, with a minimum size of 750 by 50.
        /// </summary>
        private ElementHost elementHost;

        /// <summary>
        /// Designer layout. It wires the zoom events, PageDisplayed, the panel resize events and
        /// the double-click gesture, and it runs before the constructor's overrides.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MediaViewer));
            this.toolTip = new ToolTip(this.components);
            this.miniToolStrip = new ToolStrip();
            this.panelMediaViewer = new CaptionPanel();
            this.elementHost = new ElementHost();
            this.statusStrip = new StatusStrip();
            this.lblImageSize = new ToolStripStatusLabel();
            this.lblFileSize = new ToolStripStatusLabel();
            this.toolStrip = new ToolStrip();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.buttonGotoFirst = new ToolStripButton();
            this.buttonGotoPrev = new ToolStripButton();
            this.labelPageNo = new ToolStripLabel();
            this.buttonGotoNext = new ToolStripButton();
            this.buttonGotoLast = new ToolStripButton();
            this.sepPdfEdit = new ToolStripSeparator();
            this.buttonEdit = new ToolStripButton();
            this.sepEditRotate = new ToolStripSeparator();
            this.buttonRotateRight = new ToolStripButton();
            this.buttonRotateLeft = new ToolStripButton();
            this.buttonDeskew = new ToolStripButton();
            this.sepRotateZoom = new ToolStripSeparator();
            this.buttonMagnify = new ToolStripButton();
            this.buttonFitToScreen = new ToolStripButton();
            this.buttonShowActualSize = new ToolStripButton();
            this.comboBoxZoom = new ToolStripComboBox();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.gdImageViewer = new GdViewer();
            this._alphaMediaPlayer = new AlphaMediaPlayerWpf();
            this.toolStripButtonDarkRoom = new ToolStripButton();
            this.panelMediaViewer.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // miniToolStrip
            // 
            this.miniToolStrip.CanOverflow = false;
            resources.ApplyResources(this.miniToolStrip, "miniToolStrip");
            this.miniToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.miniToolStrip.Name = "miniToolStrip";
            // 
            // panelMediaViewer
            // 
            this.panelMediaViewer.BackColor = Color.FromArgb(242, 245, 249);
            this.panelMediaViewer.BorderColor = Color.FromArgb(158, 178, 201);
            this.panelMediaViewer.BorderRoundedBottom = false;
            this.panelMediaViewer.BorderRoundedTop = true;
            this.panelMediaViewer.BorderStyle = BorderStyle.FixedSingle;
            this.panelMediaViewer.CaptionFont = null;
            this.panelMediaViewer.CaptionForeColor = Color.FromArgb(32, 64, 96);
            this.panelMediaViewer.CaptionGradientBegin = Color.FromArgb(158, 178, 201);
            this.panelMediaViewer.CaptionGradientEnd = Color.FromArgb(96, 116, 160);
            this.panelMediaViewer.CaptionGradientPaint = false;
            this.panelMediaViewer.CaptionHeight = 27;
            resources.ApplyResources(this.panelMediaViewer, "panelMediaViewer");
            this.panelMediaViewer.CaptionTextWidth = -1;
            this.panelMediaViewer.CaptionVisible = true;
            this.panelMediaViewer.Controls.Add(this.elementHost);
            this.panelMediaViewer.Controls.Add(this.statusStrip);
            this.panelMediaViewer.Controls.Add(this.toolStrip);
            this.panelMediaViewer.Controls.Add(this.gdImageViewer);
            this.panelMediaViewer.Controls.Add(this._alphaMediaPlayer);
            this.panelMediaViewer.FixResize = false;
            this.panelMediaViewer.Name = "panelMediaViewer";
            this.panelMediaViewer.PanelGradientPaint = false;
            this.panelMediaViewer.SizeChanged += this.captionPanelArtifactDetails_SizeChanged;
            this.panelMediaViewer.MouseDoubleClick += this.panelMediaViewer_MouseDoubleClick;
            this.panelMediaViewer.Resize += this.captionPanelArtifactDetails_Resize;
            // 
            // elementHost
            // 
            resources.ApplyResources(this.elementHost, "elementHost");
            this.elementHost.BackColor = Color.Transparent;
            this.elementHost.Name = "elementHost";
            this.elementHost.Child = null;
            this.elementHost.MinimumSize = new Size(750, 50);
            // 
            // statusStrip
            // 
            resources.ApplyResources(this.statusStrip, "statusStrip");
            this.statusStrip.Items.AddRange(new ToolStripItem[] {
                this.lblImageSize,
                this.lblFileSize});
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.SizingGrip = false;
            // 
            // lblImageSize
            // 
            this.lblImageSize.AutoToolTip = true;
            this.lblImageSize.BorderStyle = Border3DStyle.SunkenOuter;
            this.lblImageSize.Margin = new Padding(3, 3, 0, 2);
            this.lblImageSize.Name = "lblImageSize";
            resources.ApplyResources(this.lblImageSize, "lblImageSize");
            this.lblImageSize.Spring = true;
            // 
            // lblFileSize
            // 
            this.lblFileSize.AutoToolTip = true;
            this.lblFileSize.BorderStyle = Border3DStyle.SunkenOuter;
            this.lblFileSize.Name = "lblFileSize";
            resources.ApplyResources(this.lblFileSize, "lblFileSize");
            // 
            // toolStrip
            // 
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
                this.toolStripButtonDarkRoom,
                this.toolStripSeparator1,
                this.buttonGotoFirst,
                this.buttonGotoPrev,
                this.labelPageNo,
                this.buttonGotoNext,
                this.buttonGotoLast,
                this.sepPdfEdit,
                this.buttonEdit,
                this.sepEditRotate,
                this.buttonRotateRight,
                this.buttonRotateLeft,
                this.buttonDeskew,
                this.sepRotateZoom,
                this.buttonMagnify,
                this.buttonFitToScreen,
                this.buttonShowActualSize,
                this.comboBoxZoom,
                this.toolStripSeparator2});
            this.toolStrip.Name = "toolStrip";
            // 
            // toolStripButtonDarkRoom
            // 
            this.toolStripButtonDarkRoom.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonDarkRoom, "toolStripButtonDarkRoom");
            this.toolStripButtonDarkRoom.Margin = Padding.Empty;
            this.toolStripButtonDarkRoom.Padding = this.toolStripButtonDarkRoom.Margin;
            this.toolStripButtonDarkRoom.Name = "toolStripButtonDarkRoom";
            this.toolStripButtonDarkRoom.Click += this.buttonDarkroom_Click;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // buttonGotoFirst
            // 
            this.buttonGotoFirst.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.buttonGotoFirst, "buttonGotoFirst");
            this.buttonGotoFirst.Name = "buttonGotoFirst";
            this.buttonGotoFirst.Click += this.buttonGotoFirst_Click;
            // 
            // buttonGotoPrev
            // 
            this.buttonGotoPrev.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.buttonGotoPrev, "buttonGotoPrev");
            this.buttonGotoPrev.Name = "buttonGotoPrev";
            this.buttonGotoPrev.Click += this.buttonGotoPrev_Click;
            // 
            // labelPageNo
            // 
            this.labelPageNo.AutoToolTip = true;
            this.labelPageNo.DisplayStyle = ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.labelPageNo, "labelPageNo");
            this.labelPageNo.Name = "labelPageNo";
            // 
            // buttonGotoNext
            // 
            this.buttonGotoNext.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.buttonGotoNext, "buttonGotoNext");
            this.buttonGotoNext.Name = "buttonGotoNext";
            this.buttonGotoNext.Click += this.buttonGotoNext_Click;
            // 
            // buttonGotoLast
            // 
            this.buttonGotoLast.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.buttonGotoLast, "buttonGotoLast");
            this.buttonGotoLast.Name = "buttonGotoLast";
            this.buttonGotoLast.Click += this.buttonGotoLast_Click;
            // 
            // sepPdfEdit
            // 
            this.sepPdfEdit.Name = "sepPdfEdit";
            resources.ApplyResources(this.sepPdfEdit, "sepPdfEdit");
            // 
            // buttonEdit
            // 
            this.buttonEdit.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.buttonEdit, "buttonEdit");
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Click += this.buttonEdit_Click;
            // 
            // sepEditRotate
            // 
            this.sepEditRotate.Name = "sepEditRotate";
            resources.ApplyResources(this.sepEditRotate, "sepEditRotate");
            // 
            // buttonRotateRight
            // 
            this.buttonRotateRight.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.buttonRotateRight, "buttonRotateRight");
            this.buttonRotateRight.Name = "buttonRotateRight";
            this.buttonRotateRight.Click += this.buttonRotateRight_Click;
            // 
            // buttonRotateLeft
            // 
            this.buttonRotateLeft.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.buttonRotateLeft, "buttonRotateLeft");
            this.buttonRotateLeft.Name = "buttonRotateLeft";
            this.buttonRotateLeft.Click += this.buttonRotateLeft_Click;
            // 
            // buttonDeskew
            // 
            this.buttonDeskew.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.buttonDeskew, "buttonDeskew");
            this.buttonDeskew.Name = "buttonDeskew";
            this.buttonDeskew.Click += this.buttonDeskew_Click;
            // 
            // sepRotateZoom
            // 
            this.sepRotateZoom.Name = "sepRotateZoom";
            resources.ApplyResources(this.sepRotateZoom, "sepRotateZoom");
            // 
            // buttonMagnify
            // 
            this.buttonMagnify.CheckOnClick = true;
            this.buttonMagnify.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.buttonMagnify, "buttonMagnify");
            this.buttonMagnify.Name = "buttonMagnify";
            this.buttonMagnify.Click += this.buttonMagnify_Click;
            // 
            // buttonFitToScreen
            // 
            this.buttonFitToScreen.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.buttonFitToScreen, "buttonFitToScreen");
            this.buttonFitToScreen.Name = "buttonFitToScreen";
            this.buttonFitToScreen.Click += this.buttonFitToScreen_Click;
            // 
            // buttonShowActualSize
            // 
            this.buttonShowActualSize.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.buttonShowActualSize, "buttonShowActualSize");
            this.buttonShowActualSize.Name = "buttonShowActualSize";
            this.buttonShowActualSize.Click += this.buttonShowActualSize_Click;
            // 
            // comboBoxZoom
            // 
            this.comboBoxZoom.Name = "comboBoxZoom";
            resources.ApplyResources(this.comboBoxZoom, "comboBoxZoom");
            this.comboBoxZoom.SelectedIndexChanged += this.comboBoxZoom_SelectedIndexChanged;
            this.comboBoxZoom.Leave += this.comboBoxZoom_Leave;
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // gdImageViewer
            // 
            this.gdImageViewer.AllowDropFile = false;
            resources.ApplyResources(this.gdImageViewer, "gdImageViewer");
            this.gdImageViewer.AnimateGIF = false;
            this.gdImageViewer.AnnotationDropShadow = false;
            this.gdImageViewer.BackColor = Color.Black;
            this.gdImageViewer.BackgroundImage = null;
            this.gdImageViewer.ContinuousViewMode = true;
            this.gdImageViewer.Cursor = Cursors.Default;
            this.gdImageViewer.DisplayQuality = DisplayQuality.DisplayQualityBicubic;
            this.gdImageViewer.DisplayQualityAuto = false;
            this.gdImageViewer.DocumentAlignment = ViewerDocumentAlignment.DocumentAlignmentMiddleCenter;
            this.gdImageViewer.DocumentPosition = ViewerDocumentPosition.DocumentPositionMiddleCenter;
            this.gdImageViewer.EnabledProgressBar = true;
            this.gdImageViewer.EnableMenu = false;
            this.gdImageViewer.EnableMouseWheel = true;
            this.gdImageViewer.ForceScrollBars = false;
            this.gdImageViewer.ForceTemporaryModeForImage = false;
            this.gdImageViewer.ForceTemporaryModeForPDF = false;
            this.gdImageViewer.ForeColor = Color.Black;
            this.gdImageViewer.Gamma = 1F;
            this.gdImageViewer.HQAnnotationRendering = true;
            this.gdImageViewer.IgnoreDocumentResolution = false;
            this.gdImageViewer.KeepDocumentPosition = false;
            this.gdImageViewer.LockViewer = false;
            this.gdImageViewer.MagnifierHeight = 150;
            this.gdImageViewer.MagnifierWidth = 280;
            this.gdImageViewer.MagnifierZoomX = 2F;
            this.gdImageViewer.MagnifierZoomY = 2F;
            this.gdImageViewer.MouseButtonForMouseMode = MouseButton.MouseButtonLeft;
            this.gdImageViewer.MouseMode = ViewerMouseMode.MouseModePan;
            this.gdImageViewer.MouseWheelMode = ViewerMouseWheelMode.MouseWheelModeZoom;
            this.gdImageViewer.Name = "gdImageViewer";
            this.gdImageViewer.OptimizeDrawingSpeed = false;
            this.gdImageViewer.PdfDisplayFormField = true;
            this.gdImageViewer.PdfEnableFileLinks = true;
            this.gdImageViewer.PdfEnableLinks = true;
            this.gdImageViewer.PdfShowDialogForPassword = true;
            this.gdImageViewer.RectBorderColor = Color.Black;
            this.gdImageViewer.RectBorderSize = 1;
            this.gdImageViewer.RectIsEditable = true;
            this.gdImageViewer.RegionsAreEditable = true;
            this.gdImageViewer.ScrollBars = true;
            this.gdImageViewer.ScrollLargeChange = 100;
            this.gdImageViewer.ScrollSmallChange = 10;
            this.gdImageViewer.SilentMode = true;
            this.gdImageViewer.Zoom = 1D;
            this.gdImageViewer.ZoomCenterAtMousePosition = false;
            this.gdImageViewer.ZoomMode = ViewerZoomMode.ZoomMode100;
            this.gdImageViewer.ZoomStep = 25;
            this.gdImageViewer.AfterZoomChange += this.gdImageViewer_AfterZoomChange;
            this.gdImageViewer.BeforeZoomChange += this.gdImageViewer_BeforeZoomChange;
            this.gdImageViewer.PageDisplayed += this.gdImageViewer_PageDisplayed;
            this.gdImageViewer.Click += this.gdImageViewer_Click;
            // 
            // _alphaMediaPlayer
            // 
            this._alphaMediaPlayer.Name = "_alphaMediaPlayerWeb";
            this._alphaMediaPlayer.PageDisplayed += this._alphaMediaPlayer_PageDisplayed;
            resources.ApplyResources(this._alphaMediaPlayer, "_alphaMediaPlayerWeb");
            this._alphaMediaPlayer.Dock = DockStyle.Fill;
            // 
            // MediaViewer
            // 
            this.Controls.Add(this.panelMediaViewer);
            this.Name = "MediaViewer";
            resources.ApplyResources(this, "$this");
            this.panelMediaViewer.ResumeLayout(false);
            this.panelMediaViewer.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
