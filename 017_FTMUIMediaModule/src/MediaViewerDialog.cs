/*
 * Shows one media item in a dialog with an image viewer, caption, date and description fields, a
 * categories summary, a privacy panel and a hosted details and notes panel. It enables OK only
 * while something has changed. The Presenter setter must run before Media is assigned, because the
 * Media setter and InitializeDialog read both the presenter and the right panel it creates. Edits
 * are tracked in dirty flags plus live checks on the panel view models, and EnableOkButton
 * combines them; most event handlers call it. The _initializing flag keeps those handlers quiet
 * while the fields are filled. A file system watcher follows the media file and refreshes the file
 * links and the image when that file changes on disk.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using FTM.Shared;
using FTM.Shared.AlbumWalk.Interfaces;
using FTM.Shared.Commands;
using FTM.Shared.Controls;
using FTM.Shared.Controls.WatermarkMediaPanel;

using FTM.Media;

using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;
using Label = System.Windows.Forms.Label;
using TextBox = System.Windows.Forms.TextBox;

namespace FTM.UI.MediaModule
{
    [ToolboxItem(false)]
    [SmartPart]
    public class MediaViewerDialog : Form, IMediaViewerDialog, IMediaViewerHost, IElementHostContainer
    {
        /// <summary>
        /// Minimum size forced while the darkroom panel is open; MediaViewer_DarkRoomOpening saves
        /// the old minimum in _prevMinSize and MediaViewer_DarkRoomClosed restores it.
        /// </summary>
        private static readonly Size _dlgWithDarkRoomMinSize = new Size(1045, 650);
        private HiddenMenuManager _hiddenMenu;
        private MediaViewerDialogPresenter _presenter;
        private string _originalCategories;
        /// <summary>
        /// Set by a rotation, by a darkroom close that reports a change, or by ApproveChanges; read
        /// by ImageChanged and EnableOkButton.
        /// </summary>
        private bool _imageChanged;
        /// <summary>
        /// Set when the tap image is replaced or a sound spot changes.
        /// </summary>
        private bool _tapChanged;
        private bool _editedCategories;
        private bool _foundMissingMedia;
        /// <summary>
        /// True only inside InitializeDialog, so the TextChanged and privacy handlers do not treat
        /// the dialog filling its own fields as a user edit.
        /// </summary>
        private bool _initializing;
        /// <summary>
        /// Set by rotations, tap image replacement and ApproveChanges; when Cancel is pressed it
        /// clears the media's cached thumbnail.
        /// </summary>
        private bool _refreshThumbnailOnCancel;
        private WatermarkMediaPanelVm _watermarkMediaPanelVm;
        private Size? _prevMinSize;

        /// <summary>
        /// Injected by the composition container. It links the presenter to this view and builds
        /// the right-hand panel once, placing it in column 1 of row 0 next to the viewer in column
        /// 0. It also subscribes to the panel's note and details view models so that their edits
        /// re-evaluate the OK button.
        /// </summary>
        [CreateNew]
        public MediaViewerDialogPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;

                // A later assignment still replaces the presenter but returns here, so no second
                // panel is built and no handler is subscribed twice.
                if (_rightPanel != null)
                {
                    return;
                }

                _rightPanel = _presenter.WorkItem.Items.AddNew<MediaDetailsRightPanelWpfHost>();
                _rightPanel.ViewModel.ShowNotesTab = true;
                _rightPanel.ViewModel.MediaInfo.IsDialogMode = true;
                _rightPanel.Dock = DockStyle.Fill;
                _rightPanel.Margin = new Padding(4, 0, 0, 1);

                if (panelLayout != null)
                {
                    panelLayout.Controls.Add(_rightPanel, 1, 0);
                }

                _rightPanel.ViewModel.NoteEditor.PropertyChanged += NoteEditorOnPropertyChanged;
                _rightPanel.ViewModel.MediaInfo.PropertyChanged += MediaInfoOnPropertyChanged;
            }
        }

        /// <summary>
        /// Only the IsChanged property matters; other property notifications from the details view
        /// model are ignored.
        /// </summary>
        private void MediaInfoOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChanged")
            {
                EnableOkButton();
            }
        }

        private void NoteEditorOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsNoteChanged")
            {
                EnableOkButton();
            }
        }

        /// <summary>
        ///   Gets or sets the media.
        /// </summary>
        /// <value> The media. </value>
        public IMedia Media
        {
            get { return _presenter.Media; }
            // The presenter is updated first because the getter reads from it and InitializeDialog
            // then reads Media through that getter; the right panel must already exist, so
            // Presenter has to be set before this.
            set
            {
                _presenter.Media = value;
                _rightPanel.SetMedia(new IMedia[] { value });
                InitializeDialog();
            }
        }

        #region MediaViewerDialogPresenter Members
        public bool EnableUsage { get; set; }
        public bool IsCropActive { get; set; }
        public FTM.Media.Views.MediaViewer MediaViewer
        {
            get { return mediaViewer; }
        }

        #endregion

        /// <summary>
        /// True when either the image itself or its tap data has changed.
        /// </summary>
        public bool ImageChanged
        {
            get { return (_imageChanged || _tapChanged); }
        }

        /// <summary>
        /// Used only in MediaViewerDialog_Load to enlarge a form that opens smaller than 1045 by
        /// 680.
        /// </summary>
        private int minWidth = 1045;
        private int minHeight = 680;

        /// <summary>
        /// Hosts the viewer's darkroom inside this form and routes the viewer's rotate, tap and
        /// selection events into the dirty flags that drive the OK button.
        /// </summary>
        public MediaViewerDialog()
        {
            InitializeComponent();
            this.Text = GlobalStrings.ViewImage;
            mediaViewer.DarkRoomPanelContainer = this;
            mediaViewer.DarkRoomOpening += MediaViewer_DarkRoomOpening;
            mediaViewer.DarkRoomClosed += MediaViewer_DarkRoomClosed;
            mediaViewer.ButtonRotateLeft.Click += buttonRotateLeft_Click;
            mediaViewer.ButtonRotateRight.Click += buttonRotateRight_Click;
            mediaViewer.ButtonReplaceTapImage.Click += buttonReplaceTapImage_Click;
            mediaViewer.SoundSpotChanged += MediaViewerOnSoundSpotChanged;
            mediaViewer.SelectionChanged += MediaViewerOnSelectionChanged;
            mediaViewer.HideAWEditMode();

            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
            _hiddenMenu = new HiddenMenuManager(this);
        }

        /// <summary>
        /// Selection changes count as edits only while the viewer is visible.
        /// </summary>
        private void MediaViewerOnSelectionChanged(object sender, Tuple<System.Windows.Rect, System.Windows.Rect> selectionRect)
        {
            if (mediaViewer.Visible)
            {
                EnableOkButton();
            }
        }

        #region IMediaViewerDialog Members

        /// <summary>
        ///   Updates the view.
        /// </summary>
        public void UpdateView()
        {
            UpdateFileControls();
            UpdateCategoriesLabel();
        }

        #endregion

        /// <summary>
        /// F1 always opens help and reports the key as handled, whatever the base class returned.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool isShowHelp = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.F1)
            {
                // The handler ignores its arguments, so nulls are passed.
                buttonHelp_Click(null, null);
                isShowHelp = true;
            }
            return isShowHelp;
        }

        /// <summary>
        /// Unhooks the viewer and watermark handlers before disposing. The file watcher is released
        /// earlier, in FormClosing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_hiddenMenu != null)
                {
                    _hiddenMenu.Cleanup();
                }

                if (_presenter != null)
                {
                    _presenter.Dispose();
                }

                if (mediaViewer != null)
                {
                    mediaViewer.DarkRoomOpening -= MediaViewer_DarkRoomOpening;
                    mediaViewer.DarkRoomClosed -= MediaViewer_DarkRoomClosed;
                    mediaViewer.SelectionChanged -= MediaViewerOnSelectionChanged;
                    mediaViewer.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }

                if (_watermarkMediaPanelVm != null)
                {
                    _watermarkMediaPanelVm.PropertyChanged -= _watermarkMediaPanelVm_PropertyChanged;
                }
            }
            base.Dispose(disposing);
        }

        #region Methods
        /// <summary>
        /// Runs each time Media is set. It builds a fresh watermark panel and fills the fields from
        /// the media, then refreshes the file links and the categories label. The Load handler then
        /// shows the image.
        /// </summary>
        private void InitializeDialog()
        {
            mediaViewer.PanelMediaViewer.BorderRoundedTop = false;
            CreateWatermarkMediaPanel();

            // Raised after the watermark panel exists and before any field is assigned, so setting
            // Text or IsMediaPrivate below does not enable OK.
            _initializing = true;

            textBoxCaption.Text = Media.Caption;
            textBoxDate.Text = Media.Date;
            textBoxDescription.Text = Media.Description;
            _watermarkMediaPanelVm.IsMediaPrivate = Media.IsPrivate;
            _watermarkMediaPanelVm.MediaImagePath = Media.Filename;
            // The link icon is shown only when the presenter reports that the media has links.
            btnLinks.Image = _presenter.HasLinks ? GlobalResources.link_chain : null;
            Load += MediaViewerDialog_Load;

            UpdateFileControls();
            UpdateCategoriesLabel();
            _originalCategories = labelCategoriesList.Text;
            btnLinks.Enabled = EnableUsage;
            _initializing = false;
        }

        /// <summary>
        /// Wraps a new WPF watermark panel and its view model in the WinForms ElementHost; the view
        /// model's privacy changes feed EnableOkButton.
        /// </summary>
        private void CreateWatermarkMediaPanel()
        {
            _watermarkMediaPanelVm = new WatermarkMediaPanelVm(this._presenter.WorkItem);
            WatermarkMediaPanel watermarkMediaPanel = new WatermarkMediaPanel { DataContext = _watermarkMediaPanelVm };
            hostWatermarkMediaPanel.Child = watermarkMediaPanel;

            _watermarkMediaPanelVm.PropertyChanged += _watermarkMediaPanelVm_PropertyChanged;
        }

        /// <summary>
        /// Only IsMediaPrivate changes count, and only outside initialization.
        /// </summary>
        private void _watermarkMediaPanelVm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsMediaPrivate" && !_initializing)
            {
                EnableOkButton();
            }
        }

        /// <summary>
        /// Enlarges the form to the minimum without shrinking it, so 900x700 becomes 1045x700. The
        /// image is displayed only after the viewer knows its parent window.
        /// </summary>
        private void MediaViewerDialog_Load(object sender, EventArgs e)
        {
            Width = Width < minWidth ? minWidth : Width;
            Height = Height < minHeight ? minHeight : Height;

            mediaViewer.SetParentWindow(this);
            mediaViewer.DisplayMediaObject(Media, false);
        }

        /// <summary>
        /// The filter is the bare file name, so only that file raises events. The path changes only
        /// when the directory exists; otherwise the watcher keeps its previous path. Exceptions are
        /// swallowed.
        /// </summary>
        private void UpdateFileWatcher(bool raiseEvents, string filter, string path)
        {
            try
            {
                fileWatcher.EnableRaisingEvents = raiseEvents;
                fileWatcher.Filter = filter;
                if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
                {
                    fileWatcher.Path = path;
                }
            }
            catch (Exception)
            {
                // trap any error while setting up the wather, the functionality is not critical to viewing the image.
            }
        }

        /// <summary>
        /// Disables the watcher and detaches all four handlers so that no file event reaches a
        /// closing form.
        /// </summary>
        private void ReleaseFileWatcher()
        {
            UpdateFileWatcher(false, string.Empty, string.Empty);
            fileWatcher.Renamed -= fileWatcher_Renamed;
            fileWatcher.Deleted -= fileWatcher_Changed;
            fileWatcher.Created -= fileWatcher_Changed;
            fileWatcher.Changed -= fileWatcher_Changed;
        }

        /// <summary>
        /// Splits the stored name at its last backslash, so "C:\Photos\a.jpg" gives the name
        /// "a.jpg" and the folder "C:\Photos". A name with no backslash leaves the folder empty,
        /// and Directory.Exists then fails, so the folder link shows red and blank. A missing file
        /// shows a warning text in red. Last, the watcher is pointed at the new name and folder.
        /// </summary>
        private void UpdateFileControls()
        {
            string objFileName = Media.Filename;
            string objFilePath = string.Empty;

            if (objFileName.IndexOf("\\") > -1)
            {
                objFileName = objFileName.Substring(objFileName.LastIndexOf("\\") + 1);
                objFilePath = Path.GetDirectoryName(Media.Filename);
            }

            if (File.Exists(Media.Filename))
            {
                linkLabelFilename.Text = objFileName;
                linkLabelFilename.LinkColor = Color.Blue;
            }
            else
            {
                linkLabelFilename.Text = string.Format(GlobalStrings.FileNotFoundWarning, objFileName);
                linkLabelFilename.LinkColor = Color.Red;
            }

            if (Directory.Exists(objFilePath))
            {
                linkLocationPath.Text = objFilePath;
                linkLocationPath.LinkColor = Color.Blue;
            }
            else
            {
                linkLocationPath.Text = objFilePath;
                linkLocationPath.LinkColor = Color.Red;
            }

            toolTip.SetToolTip(linkLabelFilename, string.Format(GlobalStrings.ClickToOpen, linkLabelFilename.Text));
            toolTip.SetToolTip(linkLocationPath, string.Format(GlobalStrings.ClickToOpen, linkLocationPath.Text));

            try
            {
                UpdateFileWatcher(true, objFileName, objFilePath);
            }
            catch (Exception)
            {
                // trap any error while setting up the wather, the functionality is not critical to viewing the image.
            }
        }

        /// <summary>
        /// Joins the categories with ", ", so ["Family", "Travel"] becomes "Family, Travel". A null
        /// or empty list leaves the label blank. Changing the label text raises
        /// labelCategoriesList_TextChanged.
        /// </summary>
        private void UpdateCategoriesLabel()
        {
            labelCategoriesList.Text = string.Empty;

            if (_presenter.Media.Categories != null && _presenter.Media.Categories.Count > 0)
            {
                StringBuilder newText = new StringBuilder();
                // Despite its name, the flag becomes true after the first item, so a separator
                // goes before every item except the first.
                bool first = false;
                foreach (string category in _presenter.Media.Categories)
                {
                    if (first)
                    {
                        newText.Append(", ");
                    }

                    newText.Append(category.ToString());
                    first = true;
                }

                labelCategoriesList.Text = newText.ToString();
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Saves the current size to user settings on every resize.
        /// </summary>
        private void MediaViewerDialog_SizeChanged(object sender, EventArgs e)
        {
            Settings.Default.MediaViewerDialogSize = Size;
        }

        /// <summary>
        /// Opens an existing file. Otherwise the presenter tries to locate the missing media, and a
        /// successful search counts as a change that enables OK.
        /// </summary>
        private void linkLabelFilename_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (File.Exists(_presenter.Media.Filename))
            {
                _presenter.OpenMediaFile();
            }
            else
            {
                _foundMissingMedia = _presenter.FindMissingMedia();
                EnableOkButton();
            }
        }

        /// <summary>
        /// The caption is copied to the viewer only when it has at least two characters; an empty
        /// or one-character caption leaves the viewer's previous text.
        /// </summary>
        private void textBoxCaption_Leave(object sender, EventArgs e)
        {
            if (textBoxCaption.Text.Length > 1)
            {
                mediaViewer.PanelMediaViewer.CaptionText = textBoxCaption.Text;
            }
        }

        /// <summary>
        /// Opens the folder shown in the link; any failure shows an error box instead of throwing.
        /// </summary>
        private void labelLocationPath_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(linkLocationPath.Text))
                {
                    FileUtils.Open(linkLocationPath.Text, false);
                }
            }
            catch
            {
                MessageBox.Show(GlobalStrings.EditMediaFileErrorText,
                                GlobalStrings.EditMediaFileErrorTitle,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        // Called when the caption text changes.
        private void textBoxCaption_TextChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                EnableOkButton();
            }
        }

        /// <summary>
        /// Like the other field handlers, ignored while InitializeDialog fills the controls.
        /// </summary>
        private void textBoxDate_TextChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                EnableOkButton();
            }
        }

        /// <summary>
        /// Fires both from the user's category edits and from UpdateView refreshing the label.
        /// </summary>
        private void labelCategoriesList_TextChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                EnableOkButton();
            }
        }

        // Called when the description text changes.
        private void textBoxDescription_TextChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                EnableOkButton();
            }
        }


        private void chkMarkPrivate_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                EnableOkButton();
            }
        }

        /// <summary>
        /// Sets the categories flag once the categories dialog returns, then redraws the label,
        /// which also re-runs EnableOkButton through the label's TextChanged handler.
        /// </summary>
        private void buttonEditCategories_Click(object sender, EventArgs e)
        {
            _presenter.ShowCategoriesDialog();
            _editedCategories = true;
            UpdateCategoriesLabel();
        }

        /// <summary>
        /// A replaced tap image marks the tap as changed and also drops the cached thumbnail on
        /// Cancel.
        /// </summary>
        private void buttonReplaceTapImage_Click(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _tapChanged = true;
                _refreshThumbnailOnCancel = true;
                EnableOkButton();
            }
        }

        /// <summary>
        /// A moved sound spot changes only tap data, so the thumbnail is kept on Cancel.
        /// </summary>
        private void MediaViewerOnSoundSpotChanged(object sender, IAWTapSpot spot)
        {
            if (!_initializing)
            {
                _tapChanged = true;
                EnableOkButton();
            }
        }

        /// <summary>
        /// Both rotate handlers mark the image as changed and drop the cached thumbnail on Cancel.
        /// </summary>
        private void buttonRotateRight_Click(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _imageChanged = true;
                _refreshThumbnailOnCancel = true;
                EnableOkButton();
            }
        }

        private void buttonRotateLeft_Click(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _imageChanged = true;
                _refreshThumbnailOnCancel = true;
                EnableOkButton();
            }
        }

        /// <summary>
        /// The usage dialog can change links, so the link icon is recomputed afterwards.
        /// </summary>
        private void btnShowUsage_Click(object sender, EventArgs e)
        {
            _presenter.ShowMediaUsage(false);
            btnLinks.Image = _presenter.HasLinks ? GlobalResources.link_chain : null;
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            _presenter.PrintMediaItemReport();
        }

        /// <summary>
        /// The button's DialogResult is OK, so the form closes after this handler. The note and
        /// details saves run only for view models that report changes.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            mediaViewer.DarkroomPanelReset(false); // before we do any other saving

            // Handle changes in the Note tab
            if (_rightPanel?.ViewModel?.NoteEditor?.IsNoteChanged == true)
            {
                _rightPanel.ViewModel.NoteEditor.Save();
            }

            // Handle changes in MediaDetails tab
            if (_rightPanel?.ViewModel?.MediaInfo?.IsChanged == true)
            {
                _rightPanel.ViewModel.MediaInfo.SaveChanges();
            }
        }

        /// <summary>
        /// Clearing the thumbnail after a rotation or replacement drops the cached preview of the
        /// edited image.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (_refreshThumbnailOnCancel)
            {
                Media.Thumbnail = null;
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(helpProvider.HelpNamespace,
                                 helpProvider.GetHelpNavigator(this),
                                 helpProvider.GetHelpKeyword(this));
        }

        /// <summary>
        /// Raised on the form's thread because SynchronizingObject is this form. The image is
        /// reloaded only while the file exists; the links are refreshed either way, turning red
        /// after a delete.
        /// </summary>
        private void fileWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            if (File.Exists(_presenter.Media.Filename))
            {
                mediaViewer.DisplayMediaObject(Media, true);
            }

            UpdateFileControls();
        }

        private void fileWatcher_Renamed(object sender, RenamedEventArgs e)
        {
            UpdateFileControls();
        }

        /// <summary>
        /// Releases the viewer's picture controls and the watcher before disposal, so no file event
        /// arrives during teardown.
        /// </summary>
        private void MediaViewerDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            mediaViewer.ReleasePictureControls();
            ReleaseFileWatcher();
        }

        /// <summary>
        /// The darkroom needs more room, so the current minimum is saved before the larger one is
        /// applied.
        /// </summary>
        private void MediaViewer_DarkRoomOpening()
        {
            _prevMinSize = MinimumSize;
            MinimumSize = _dlgWithDarkRoomMinSize;
        }

        #endregion
        #region IMediaViewerHost Events
        #region IMediaViewerHost Members

        /// <summary>
        /// Approves every request and marks the image changed, but does not call EnableOkButton
        /// itself.
        /// </summary>
        public MediaViewerHostResponse ApproveChanges(IMedia changedMedia, FTMCommand applyChangesCommand)
        {
            _imageChanged = true;
            _refreshThumbnailOnCancel = true;
            return MediaViewerHostResponse.Approved;
        }

        /// <summary>
        /// Restores the saved minimum only once, then clears it; a darkroom change marks the image
        /// as changed.
        /// </summary>
        private void MediaViewer_DarkRoomClosed(bool mediaChanged)
        {
            if (_prevMinSize != null)
            {
                MinimumSize = _prevMinSize.Value;
                _prevMinSize = null;
            }
            if (mediaChanged)
            {
                _imageChanged = true;
                EnableOkButton();
            }
        }

        #endregion
        #endregion
        /// <summary>
        /// Recomputes the OK state from scratch on every call. Privacy is compared live between the
        /// view model and the media, while the other flags are never reset in this class, so once
        /// one is set OK stays enabled. For example, with every flag false but a changed note, OK
        /// is enabled.
        /// </summary>
        private void EnableOkButton()
        {
            bool isChanged = false;
            isChanged |= _watermarkMediaPanelVm != null && _watermarkMediaPanelVm.IsMediaPrivate != _presenter.Media.IsPrivate;
            isChanged |= _editedCategories;
            isChanged |= _foundMissingMedia;
            isChanged |= _imageChanged;
            isChanged |= _tapChanged;
            isChanged |= IsCropActive;
            isChanged |= _rightPanel?.ViewModel?.MediaInfo?.IsChanged == true;
            isChanged |= _rightPanel?.ViewModel?.NoteEditor?.IsNoteChanged == true;

            btnOK.Enabled = isChanged;
        }

        /// <summary>
        /// While the magnifier is on, Escape goes to OnKeyDown and is consumed, so the Cancel
        /// button does not close the dialog.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if(keyData == Keys.Escape && mediaViewer.IsMagnifierOn)
            {
                OnKeyDown(new KeyEventArgs(keyData));
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }
        
        /// <summary>
        /// Overlays a WPF element and disables the layout and buttons. A call while a child is
        /// already visible is ignored.
        /// </summary>
        public void ShowElementHost(System.Windows.UIElement child)
        {
            if (elementHost == null)
            {
                return;
            }

            if (!elementHost.Visible || elementHost.Child == null)
            {
                EnableButtonsAndPanel(false);
                elementHost.Child = child;
                elementHost.Visible = true;
            }
        }

        /// <summary>
        /// Reverses ShowElementHost: re-enables the controls, hides the host and drops its child.
        /// </summary>
        public void HideElementHost()
        {
            if (elementHost == null)
            {
                return;
            }

            if (elementHost.Visible)
            {
                EnableButtonsAndPanel(true);
                elementHost.Visible = false;
                elementHost.Child = null;
            }
        }

        /// <summary>
        /// Re-enabling goes through EnableOkButton, so OK comes back only when there are changes;
        /// disabling forces it off.
        /// </summary>
        private void EnableButtonsAndPanel(bool enable)
        {
            panelLayout.Enabled = enable;
            if (enable)
            {
                EnableOkButton();
            }
            else
            {
                btnOK.Enabled = enable;
            }
            btnLinks.Enabled = enable;
            buttonCancel.Enabled = enable;
            btnPrint.Enabled = enable;
            buttonHelp.Enabled = enable;
        }

        #region Windows Form Designer generated code

        /// <summary>
        ///   Required method for Designer support - do not modify
        ///   the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaViewerDialog));
            buttonCancel = new Button();
            buttonHelp = new Button();
            imageListLinks = new ImageList(components);
            btnOK = new Button();
            btnLinks = new Button();
            helpProvider = new HelpProvider();
            btnPrint = new Button();
            panelLayout = new TableLayoutPanel();
            mediaViewer = new FTM.Media.Views.MediaViewer();
            tabDetails = new TabPage();
            buttonEditCategories = new Button();
            labelCaption = new Label();
            labelDate = new Label();
            labelDescription = new Label();
            textBoxDescription = new TextBox();
            textBoxCaption = new TextBox();
            labelCategoriesList = new Label();
            textBoxDate = new TextBox();
            labelCategories = new Label();
            hostWatermarkMediaPanel = new ElementHost();
            labelFilename = new Label();
            linkLabelFilename = new LinkLabel();
            labelLocation = new Label();
            linkLocationPath = new LinkLabel();
            tabNotes = new TabPage();
            panelButtons = new Panel();
            toolTip = new ToolTip(components);
            fileWatcher = new System.IO.FileSystemWatcher();
            elementHost = new ElementHost();
            albumWalkTranscriptDeckWorkspace = new Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace();
            panelLayout.SuspendLayout();
            tabDetails.SuspendLayout();
            panelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(fileWatcher)).BeginInit();
            SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            helpProvider.SetShowHelp(buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;
            // 
            // buttonHelp
            // 
            resources.ApplyResources(buttonHelp, "buttonHelp");
            buttonHelp.Name = "buttonHelp";
            helpProvider.SetShowHelp(buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            buttonHelp.UseVisualStyleBackColor = true;
            buttonHelp.Click += buttonHelp_Click;
            // 
            // imageListLinks
            // 
            imageListLinks.ColorDepth = ColorDepth.Depth32Bit;
            resources.ApplyResources(imageListLinks, "imageListLinks");
            imageListLinks.TransparentColor = Color.Transparent;
            // 
            // btnOK
            // 
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Name = "btnOK";
            helpProvider.SetShowHelp(btnOK, ((bool)(resources.GetObject("btnOK.ShowHelp"))));
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += buttonOK_Click;
            // 
            // btnLinks
            // 
            resources.ApplyResources(btnLinks, "btnLinks");
            btnLinks.Name = "btnLinks";
            helpProvider.SetShowHelp(btnLinks, ((bool)(resources.GetObject("btnLinks.ShowHelp"))));
            btnLinks.UseVisualStyleBackColor = true;
            btnLinks.Click += btnShowUsage_Click;
            // 
            // btnPrint
            // 
            resources.ApplyResources(btnPrint, "btnPrint");
            btnPrint.Name = "btnPrint";
            helpProvider.SetShowHelp(btnPrint, ((bool)(resources.GetObject("btnPrint.ShowHelp"))));
            btnPrint.UseVisualStyleBackColor = true;
            btnPrint.Click += btnPrint_Click;
            // 
            // albumWalkTranscriptDeckWorkspace
            // 
            resources.ApplyResources(albumWalkTranscriptDeckWorkspace, "albumWalkTranscriptDeckWorkspace");
            albumWalkTranscriptDeckWorkspace.Name = "albumWalkTranscriptDeckWorkspace";
            // 
            // panelLayout
            // 
            resources.ApplyResources(panelLayout, "panelLayout");
            panelLayout.Controls.Add(mediaViewer, 0, 0);
            panelLayout.Controls.Add(panelButtons, 0, 1);
            panelLayout.Name = "panelLayout";
            helpProvider.SetShowHelp(panelLayout, ((bool)(resources.GetObject("panelLayout.ShowHelp"))));
            // 
            // mediaViewer
            // 
            mediaViewer.BackColor = SystemColors.Control;
            mediaViewer.DarkRoomPanelContainer = null;
            resources.ApplyResources(mediaViewer, "mediaViewer");
            mediaViewer.Name = "mediaViewer";
            helpProvider.SetShowHelp(mediaViewer, ((bool)(resources.GetObject("mediaViewer.ShowHelp"))));
            // 
            // tabDetails
            // 
            tabDetails.Controls.Add(buttonEditCategories);
            tabDetails.Controls.Add(labelCaption);
            tabDetails.Controls.Add(labelDate);
            tabDetails.Controls.Add(labelDescription);
            tabDetails.Controls.Add(textBoxDescription);
            tabDetails.Controls.Add(textBoxCaption);
            tabDetails.Controls.Add(labelCategoriesList);
            tabDetails.Controls.Add(textBoxDate);
            tabDetails.Controls.Add(labelCategories);
            tabDetails.Controls.Add(hostWatermarkMediaPanel);
            tabDetails.Controls.Add(labelFilename);
            tabDetails.Controls.Add(linkLabelFilename);
            tabDetails.Controls.Add(labelLocation);
            tabDetails.Controls.Add(linkLocationPath);
            tabDetails.Controls.Add(albumWalkTranscriptDeckWorkspace);
            resources.ApplyResources(tabDetails, "tabDetails");
            tabDetails.Name = "tabDetails";
            helpProvider.SetShowHelp(tabDetails, ((bool)(resources.GetObject("tabDetails.ShowHelp"))));
            tabDetails.UseVisualStyleBackColor = true;
            // 
            // buttonEditCategories
            // 
            resources.ApplyResources(buttonEditCategories, "buttonEditCategories");
            buttonEditCategories.Name = "buttonEditCategories";
            helpProvider.SetShowHelp(buttonEditCategories, ((bool)(resources.GetObject("buttonEditCategories.ShowHelp"))));
            buttonEditCategories.UseVisualStyleBackColor = true;
            buttonEditCategories.Click += buttonEditCategories_Click;
            // 
            // labelCaption
            // 
            resources.ApplyResources(labelCaption, "labelCaption");
            labelCaption.Name = "labelCaption";
            helpProvider.SetShowHelp(labelCaption, ((bool)(resources.GetObject("labelCaption.ShowHelp"))));
            // 
            // labelDate
            // 
            resources.ApplyResources(labelDate, "labelDate");
            labelDate.Name = "labelDate";
            helpProvider.SetShowHelp(labelDate, ((bool)(resources.GetObject("labelDate.ShowHelp"))));
            // 
            // labelDescription
            // 
            resources.ApplyResources(labelDescription, "labelDescription");
            labelDescription.Name = "labelDescription";
            helpProvider.SetShowHelp(labelDescription, ((bool)(resources.GetObject("labelDescription.ShowHelp"))));
            // 
            // textBoxDescription
            // 
            textBoxDescription.AcceptsReturn = true;
            resources.ApplyResources(textBoxDescription, "textBoxDescription");
            textBoxDescription.Name = "textBoxDescription";
            helpProvider.SetShowHelp(textBoxDescription, ((bool)(resources.GetObject("textBoxDescription.ShowHelp"))));
            textBoxDescription.TextChanged += textBoxDescription_TextChanged;
            // 
            // textBoxCaption
            // 
            resources.ApplyResources(textBoxCaption, "textBoxCaption");
            textBoxCaption.Name = "textBoxCaption";
            helpProvider.SetShowHelp(textBoxCaption, ((bool)(resources.GetObject("textBoxCaption.ShowHelp"))));
            textBoxCaption.TextChanged += textBoxCaption_TextChanged;
            textBoxCaption.Leave += textBoxCaption_Leave;
            // 
            // labelCategoriesList
            // 
            resources.ApplyResources(labelCategoriesList, "labelCategoriesList");
            labelCategoriesList.AutoEllipsis = true;
            labelCategoriesList.BorderStyle = BorderStyle.Fixed3D;
            labelCategoriesList.Name = "labelCategoriesList";
            helpProvider.SetShowHelp(labelCategoriesList, ((bool)(resources.GetObject("labelCategoriesList.ShowHelp"))));
            labelCategoriesList.UseMnemonic = false;
            labelCategoriesList.TextChanged += labelCategoriesList_TextChanged;
            // 
            // textBoxDate
            // 
            resources.ApplyResources(textBoxDate, "textBoxDate");
            textBoxDate.Name = "textBoxDate";
            helpProvider.SetShowHelp(textBoxDate, ((bool)(resources.GetObject("textBoxDate.ShowHelp"))));
            textBoxDate.TextChanged += textBoxDate_TextChanged;
            // 
            // labelCategories
            // 
            resources.ApplyResources(labelCategories, "labelCategories");
            labelCategories.Name = "labelCategories";
            helpProvider.SetShowHelp(labelCategories, ((bool)(resources.GetObject("labelCategories.ShowHelp"))));
            // 
            // hostWatermarkMediaPanel
            // 
            resources.ApplyResources(hostWatermarkMediaPanel, "hostWatermarkMediaPanel");
            hostWatermarkMediaPanel.Name = "hostWatermarkMediaPanel";
            hostWatermarkMediaPanel.Child = null;
            // 
            // labelFilename
            // 
            resources.ApplyResources(labelFilename, "labelFilename");
            labelFilename.Name = "labelFilename";
            helpProvider.SetShowHelp(labelFilename, ((bool)(resources.GetObject("labelFilename.ShowHelp"))));
            // 
            // linkLabelFilename
            // 
            resources.ApplyResources(linkLabelFilename, "linkLabelFilename");
            linkLabelFilename.AutoEllipsis = true;
            linkLabelFilename.Name = "linkLabelFilename";
            helpProvider.SetShowHelp(linkLabelFilename, ((bool)(resources.GetObject("linkLabelFilename.ShowHelp"))));
            linkLabelFilename.TabStop = true;
            linkLabelFilename.UseMnemonic = false;
            linkLabelFilename.LinkClicked += linkLabelFilename_LinkClicked;
            // 
            // labelLocation
            // 
            resources.ApplyResources(labelLocation, "labelLocation");
            labelLocation.Name = "labelLocation";
            helpProvider.SetShowHelp(labelLocation, ((bool)(resources.GetObject("labelLocation.ShowHelp"))));
            // 
            // linkLocationPath
            // 
            resources.ApplyResources(linkLocationPath, "linkLocationPath");
            linkLocationPath.AutoEllipsis = true;
            linkLocationPath.Name = "linkLocationPath";
            helpProvider.SetShowHelp(linkLocationPath, ((bool)(resources.GetObject("linkLocationPath.ShowHelp"))));
            linkLocationPath.TabStop = true;
            linkLocationPath.UseMnemonic = false;
            linkLocationPath.LinkClicked += labelLocationPath_LinkClicked;
            // 
            // tabNotes
            // 
            resources.ApplyResources(tabNotes, "tabNotes");
            tabNotes.Name = "tabNotes";
            helpProvider.SetShowHelp(tabNotes, ((bool)(resources.GetObject("tabNotes.ShowHelp"))));
            tabNotes.UseVisualStyleBackColor = true;
            // 
            // panelButtons
            // 
            panelLayout.SetColumnSpan(panelButtons, 2);
            panelButtons.Controls.Add(btnLinks);
            panelButtons.Controls.Add(btnOK);
            panelButtons.Controls.Add(btnPrint);
            panelButtons.Controls.Add(buttonHelp);
            panelButtons.Controls.Add(buttonCancel);
            resources.ApplyResources(panelButtons, "panelButtons");
            panelButtons.Name = "panelButtons";
            helpProvider.SetShowHelp(panelButtons, ((bool)(resources.GetObject("panelButtons.ShowHelp"))));
            // 
            // toolTip
            // 
            toolTip.AutomaticDelay = 1000;
            toolTip.AutoPopDelay = 10000;
            toolTip.InitialDelay = 1000;
            toolTip.ReshowDelay = 500;
            // 
            // fileWatcher
            // 
            fileWatcher.EnableRaisingEvents = true;
            fileWatcher.SynchronizingObject = this;
            fileWatcher.Changed += fileWatcher_Changed;
            fileWatcher.Created += fileWatcher_Changed;
            fileWatcher.Deleted += fileWatcher_Changed;
            fileWatcher.Renamed += fileWatcher_Renamed;
            //
            // elementHost
            //
            resources.ApplyResources(elementHost, "elementHost");
            elementHost.BackColor = Color.Transparent;
            elementHost.Name = "elementHost";
            elementHost.Child = null;
            // 
            // MediaViewerDialog
            // 
            AcceptButton = btnOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            Controls.Add(elementHost);
            Controls.Add(panelLayout);
            helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            helpProvider.SetHelpNavigator(this, ((HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            MinimizeBox = false;
            Name = "MediaViewerDialog";
            helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            ShowIcon = false;
            ShowInTaskbar = false;
            FormClosing += MediaViewerDialog_FormClosing;
            SizeChanged += MediaViewerDialog_SizeChanged;
            panelLayout.ResumeLayout(false);
            tabDetails.ResumeLayout(false);
            tabDetails.PerformLayout();
            panelButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(fileWatcher)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        private IContainer components;
        private Button buttonCancel;
        private Button buttonHelp;
        private LinkLabel linkLocationPath;
        private LinkLabel linkLabelFilename;
        private Label labelLocation;
        private Label labelFilename;
        private Label labelCategoriesList;
        private Button buttonEditCategories;
        private Label labelCategories;
        private TextBox textBoxDate;
        private TextBox textBoxCaption;
        private TextBox textBoxDescription;
        private Label labelDescription;
        private Label labelDate;
        private Label labelCaption;
        private ImageList imageListLinks;
        private Button btnOK;
        private Button btnLinks;
        private HelpProvider helpProvider;
        private Button btnPrint;
        private ToolTip toolTip;
        private TableLayoutPanel panelLayout;
        private Panel panelButtons;
        /// <summary>
        /// Its events are marshalled to the form's thread; UpdateFileWatcher sets its path and
        /// filter.
        /// </summary>
        private FileSystemWatcher fileWatcher;
        private FTM.Media.Views.MediaViewer mediaViewer;
        /// <summary>
        /// Created in the Presenter setter rather than in InitializeComponent, so it is null until
        /// a presenter is assigned.
        /// </summary>
        private MediaDetailsRightPanelWpfHost _rightPanel;
        private TabPage tabDetails;
        private TabPage tabNotes;
        /// <summary>
        /// Overlay shown by ShowElementHost on top of panelLayout.
        /// </summary>
        private ElementHost elementHost;
        private ElementHost hostWatermarkMediaPanel;
        private Microsoft.Practices.CompositeUI.WinForms.DeckWorkspace albumWalkTranscriptDeckWorkspace;
    }
}
