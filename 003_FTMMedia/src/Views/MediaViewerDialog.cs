/*
 * Shows one media item beside editable caption, date, description, private flag, categories and
 * notes, and enables OK only when a field differs from the presenter's media or a change flag is
 * set. The presenter must be injected first, because setting Media stores the item in the
 * presenter and then runs InitializeDialog, which fills the controls under the _initializing
 * guard, builds the notes editor and points the file watcher at the media file. Dark room edits
 * arrive through ApproveChanges, which executes each command and records it. OK hands those
 * commands to the presenter's UpdateMedia, while Cancel unexecutes them in reverse.
 * ShowElementHost and HideElementHost lay a WPF child over the form and disable the buttons and
 * layout while it is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using FTM.Shared.Commands;

using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.UI.Common;
using System.Drawing;
using System.Windows.Media;
using System.IO;

namespace FTM.Media.Views
{
    [ToolboxItem(false)]
    [SmartPart]
    public partial class MediaViewerDialog : Form, IMediaViewerDialog, IMediaViewerHost, IElementHostContainer
    {
        private FTM.Shared.Controls.HiddenMenuManager _hiddenMenu;
        private MediaViewerDialogPresenter _presenter;
        /// <summary>
        /// Categories label text captured at the end of InitializeDialog; EnableOkButton compares
        /// the current label against it.
        /// </summary>
        private string _originalCategories;
        /// <summary>
        /// Set by rotation, by a successful ApproveChanges and by a dark room close that reports a
        /// change. No shown code clears it, so once set it keeps OK enabled, and it is passed to
        /// UpdateMedia.
        /// </summary>
        private bool _imageChanged;
        private bool _editedCategories;
        private bool _foundMissingMedia;

        /// <summary>
        /// True while InitializeDialog assigns control values, so the TextChanged, CheckedChanged
        /// and note handlers skip EnableOkButton for those programmatic changes.
        /// </summary>
        private bool _initializing;
        /// <summary>
        /// Commands executed by ApproveChanges, kept for rollback. OK and Cancel set it to null,
        /// after which ApproveChanges stops recording and Cancel has nothing to undo.
        /// </summary>
        private List<FTMCommand> _mediaChanges = new List<FTMCommand>();
        /// <summary>
        /// Accumulates 90 per left rotation and 270 per right rotation, so one left and one right
        /// click total 360.
        /// </summary>
        private int _rotationAngle;
        /// <summary>
        /// Set when the file watcher reports a change, create or delete of the media file; read
        /// through ExternalEdit.
        /// </summary>
        private bool _extrnalEdit;
        private NotesEditor _editor;
        /// <summary>
        /// Set by any note event outside initialization; OK saves the note only when it is true,
        /// since the editor's AutoSave is off.
        /// </summary>
        private bool _noteChanged;
        /// <summary>
        /// MinimumSize saved when the dark room opens; null when there is nothing to restore.
        /// </summary>
        private Size? _prevMinSize;

        /// <summary>
        /// Lower bounds enforced once on Load; a saved width of 900 becomes 1045.
        /// </summary>
        private int minWidth = 1045;
        private int minHeight = 680;

        #region Constructor
        public MediaViewerDialog()
        {
            InitializeComponent();

            this.Text = GlobalStrings.ViewImage;
            this.tabControl1.BackColor = Settings.Default.ControlColor;

            // Hands this form to the viewer as its dark room container, which is why the form
            // implements ShowElementHost and HideElementHost. Dispose removes the two dark room
            // handlers added here.
            mediaViewer.DarkRoomPanelContainer = this;
            mediaViewer.DarkRoomOpening += MediaViewer_DarkRoomOpening;
            mediaViewer.DarkRoomClosed += MediaViewer_DarkRoomClosed;
            mediaViewer.buttonRotateLeft.Click += buttonRotateLeft_Click;
            mediaViewer.buttonRotateRight.Click += buttonRotateRight_Click;


            helpProvider.HelpNamespace = Utils.GetHelpFilePath();

            _hiddenMenu = new HiddenMenuManager(this);
        }

        #endregion

        /// <summary>
        /// Set the MediaViewerDialogPresenter.  Set by the CAB dependency injection mechanism.
        /// </summary>
        [CreateNew]
        public MediaViewerDialogPresenter Presenter
        {
            // Links the presenter back to this view; Media, UpdateCategoriesLabel and
            // EnableOkButton all dereference _presenter, so this must run before Media is set.
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        #region IMediaViewerDialog Members


        /// <summary>
        /// Set the IMediaObject that will appear in the dialog.
        /// </summary>
        public IMedia Media
        {
            get
            {
                return _presenter.Media;
            }
            // Each assignment reruns InitializeDialog in full, rebuilding the controls from the
            // new item.
            set
            {
                _presenter.Media = value;
                InitializeDialog();
            }
        }

        public bool EnableUsage { get; set; }

        public bool ExternalEdit
        {
            get
            {
                return _extrnalEdit;
            }
        }

        public void UpdateView()
        {
            UpdateCategoriesLabel();
        }

        #endregion

        #region Form Overrides

        /// <summary>
        /// F1 opens help even when the base class already handled the key, and the key is then
        /// always reported as handled.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool rtn = base.ProcessCmdKey(ref msg, keyData);

            if (keyData == Keys.F1)
            {
                this.buttonHelp_Click(null, null);
                rtn = true;
            }

            return rtn;
        }
      
        #endregion

        /// <summary>
        /// Initialize the controls in the dialog using the MediaObject's values
        /// </summary>
        private void InitializeDialog()
        {
            mediaViewer.panelMediaViewer.BorderRoundedTop = false;
            mediaViewer.DisplayMediaObject(this.Media);

            // Set after the viewer is loaded and before the field assignments below, whose change
            // events would otherwise reach EnableOkButton.
            _initializing = true;
            textBoxCaption.Text = this.Media.Caption;
            textBoxDate.Text = this.Media.Date;
            textBoxDescription.Text = this.Media.Description;
            chkMarkPrivate.Checked = this.Media.IsPrivate;

            btnLinks.Image = _presenter.HasLinks ? GlobalResources.link_chain : null;
            // The size check is attached here, so it only runs if Media is set before the form is
            // first shown.
            Load += MediaViewerDialog_Load;
            // Read at this point, so EnableUsage has effect only if set before Media.
            btnLinks.Enabled = EnableUsage;
            UpdateFileControls();
            UpdateCategoriesLabel();
            // Taken after UpdateCategoriesLabel so the snapshot matches the label's initial text
            // exactly.
            _originalCategories = labelCategoriesList.Text;
            LoadNotesEditor();

            try
            {
                // Keeps the filter and path set by UpdateFileControls and leaves the watcher
                // enabled. Failures while watching are ignored because the dialog works without
                // watching.
                UpdateFileWatcher(true, fileWatcher.Filter, fileWatcher.Path);
            } catch (Exception) { }

            _initializing = false;
        }

        /// <summary>
        /// Enlarges the form to at least minWidth by minHeight and never shrinks it.
        /// </summary>
        private void MediaViewerDialog_Load(object sender, EventArgs e)
        {
            this.Width = this.Width < minWidth ? minWidth : this.Width;
            this.Height = this.Height < minHeight ? minHeight : this.Height;
        }

        /// <summary>
        /// Update the file watcher configuration, to monitor for external changes.
        /// </summary>
        private void UpdateFileWatcher(bool raiseEvents, string filter, string path)
        {
            // Events are switched first, then the filter. The path changes only when it names an
            // existing directory, so an empty or missing path leaves the previous path in place.
            // Any exception is discarded.
            try
            {
                fileWatcher.EnableRaisingEvents = raiseEvents;
                fileWatcher.Filter = filter;
                if (!string.IsNullOrEmpty(path) && Directory.Exists(path))
                {
                    fileWatcher.Path = path;
                }
            } catch (Exception) { }
        }

        /// <summary>
        /// Update the linkLabels and the tooltips.
        /// </summary>
        private void UpdateFileControls()
        {
            // Splits at the last backslash: "C:\Pics\a.jpg" gives filename "a.jpg" and path
            // "C:\Pics". Without a backslash the name is unchanged and the path stays empty, so
            // the location link shows red with no text.
            string filename = Media.Filename;
            string path = string.Empty;

            // Change the link label colors based on whether the file/location exists or not

            if (filename.IndexOf("\\") > -1)
            {
                filename = filename.Substring(filename.LastIndexOf("\\") + 1);
                path = Path.GetDirectoryName(Media.Filename);
            }

            // Checks the full path; a missing file shows the formatted not-found warning in red,
            // and clicking it then starts the missing-media search.
            if (File.Exists(Media.Filename))
            {
                linkLabelFilename.Text = filename;
                linkLabelFilename.LinkColor = System.Drawing.Color.Blue;
            }
            else
            {
                linkLabelFilename.Text = string.Format(GlobalStrings.FileNotFoundWarning, filename);
                linkLabelFilename.LinkColor = System.Drawing.Color.Red;
            }

            if (Directory.Exists(path))
            {
                linkLocationPath.Text = path;
                linkLocationPath.LinkColor = System.Drawing.Color.Blue;
            }
            else
            {
                linkLocationPath.Text = path;
                linkLocationPath.LinkColor = System.Drawing.Color.Red;
            }

            // Update the tooltips
            toolTip.SetToolTip(linkLabelFilename, string.Format(GlobalStrings.ClickToOpen, linkLabelFilename.Text));
            // Tooltips are built from the label text, so a missing file's tooltip includes the
            // warning wording.
            toolTip.SetToolTip(linkLocationPath, string.Format(GlobalStrings.ClickToOpen, linkLocationPath.Text));

            try
            {
                // The filter is the bare file name, so the watcher reports only that file within
                // its folder.
                UpdateFileWatcher(true, filename, path);
            } catch(Exception) { }
        }

        /// <summary>
        /// Joins categories with ", ", so ["Family", "Travel"] gives "Family, Travel"; null or
        /// empty leaves the label blank. Changing the label text raises
        /// labelCategoriesList_TextChanged, which re-evaluates OK outside initialization.
        /// </summary>
        private void UpdateCategoriesLabel()
        {
            this.labelCategoriesList.Text = string.Empty;
            if (_presenter.Media.Categories != null && _presenter.Media.Categories.Count > 0)
            {
                StringBuilder list = new StringBuilder();
                bool comma = false;
                foreach (string category in _presenter.Media.Categories)
                {
                    if (comma)
                        list.Append(", ");
                    list.Append(category.ToString());
                    comma = true;
                }
                this.labelCategoriesList.Text = list.ToString();
            }
        }

        /// <summary>
        /// Stores the size in settings on every resize.
        /// </summary>
        private void MediaViewerDialog_SizeChanged(object sender, EventArgs e)
        {
            Settings.Default.MediaViewerDialogSize = this.Size;
        }

        #region Form Control Events

        /// <summary>
        /// An existing file is opened through the presenter. Otherwise the presenter searches for
        /// the missing file, and its result becomes a sticky flag that enables OK.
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
        /// Only captions longer than one character reach the viewer panel; an empty or
        /// one-character caption leaves the panel's previous caption.
        /// </summary>
        private void textBoxCaption_Leave(object sender, EventArgs e)
        {
            if (textBoxCaption.Text.Length > 1)
            {
                mediaViewer.panelMediaViewer.CaptionText = textBoxCaption.Text;
            }
        }

        /// <summary>
        /// Opens the displayed folder; any exception from the open shows the edit-file error box.
        /// </summary>
        private void labelLocationPath_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(linkLocationPath.Text))
                {
                    FileUtils.Open(this.linkLocationPath.Text, false);
                }
            } catch {

                MessageBox.Show(GlobalStrings.EditMediaFileErrorText, 
                                GlobalStrings.EditMediaFileErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// These change handlers share one rule: outside initialization, re-evaluate OK.
        /// </summary>
        private void textBoxCaption_TextChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                EnableOkButton();
            }
        }

        private void textBoxDate_TextChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                EnableOkButton();
            }
        }

        private void labelCategoriesList_TextChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                EnableOkButton();
            }
        }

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
        /// Marks categories as edited whether or not the dialog changed them, so OK stays enabled
        /// afterwards.
        /// </summary>
        private void buttonEditCategories_Click(object sender, EventArgs e)
        {
            _presenter.ShowCategoriesDialog();
            _editedCategories = true;
            UpdateCategoriesLabel();
        }

        /// <summary>
        /// Rotate the image along with accumulating a display angle.
        /// </summary>
        private void buttonRotateRight_Click(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _imageChanged = true;
                EnableOkButton();
                _rotationAngle += 270;
            }
        }

        /// <summary>
        /// Rotate the image along with accumulating a display angle.
        /// </summary>
        private void buttonRotateLeft_Click(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _imageChanged = true;
                EnableOkButton();
                _rotationAngle += 90;
            }
        }

        /// <summary>
        /// The usage dialog can change links, so the chain icon is re-evaluated after it closes.
        /// </summary>
        private void btnShowUsage_Click(object sender, EventArgs e)
        {
            _presenter.ShowMediaUsage();
            btnLinks.Image = _presenter.HasLinks ? GlobalResources.link_chain : null;
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            _presenter.PrintMediaItemReport();
        }

        /// <summary>
        /// The change list goes to UpdateMedia and is then dropped, so a later Cancel undoes
        /// nothing. Notes are saved only when a note event occurred.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            _presenter.UpdateMedia(textBoxCaption.Text, textBoxDescription.Text, textBoxDate.Text, chkMarkPrivate.Checked, _imageChanged, _mediaChanges);
            if (_mediaChanges != null)
            {
                _mediaChanges = null;
            }
            this.mediaViewer.DarkroomPanelReset(false);
            if (_noteChanged)
                _editor.Save();
        }

        /// <summary>
        /// Undoes in reverse, so commands A, B, C are unexecuted as C, B, A and each undo sees the
        /// state its execute left. A failing undo is ignored and the rest still run.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (_mediaChanges == null || _mediaChanges.Count == 0)
            {
                return;
            }
            // Rolling back command in reverse order.
            for (int i = _mediaChanges.Count - 1; i >= 0; i--)
            {
                FTMCommand command = _mediaChanges[i];
                try
                {
                    command.Unexecute();
                }
                catch (Exception)
                {
                }
            }
            _mediaChanges = null;
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }

        /// <summary>
        /// If the current media file is changed by the External Editor, reload the gdviewer with the new image.
        /// </summary>
        private void fileWatcher_Changed(object sender, System.IO.FileSystemEventArgs e)
        {
            // SynchronizingObject is this form, so these events arrive on the UI thread. The
            // viewer reloads the item, the links and watcher are refreshed, and the external edit
            // flag is set.
            mediaViewer.DisplayMediaObject(this.Media);
            UpdateFileControls();
            _extrnalEdit = true;
        }

        /// <summary>
        /// A rename only refreshes the links and watcher; the viewer and the external edit flag are
        /// untouched.
        /// </summary>
        private void fileWatcher_Renamed(object sender, System.IO.RenamedEventArgs e)
        {
            UpdateFileControls();
        }

        #endregion

        private void MediaViewerDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stops watcher events and clears the filter; the empty path keeps the old watcher
            // path.
            this.mediaViewer.ReleasePictureControls();

            UpdateFileWatcher(false, string.Empty, string.Empty);
        }

        #region Notes

        /// <summary>
        /// Runs inside InitializeDialog while _initializing is true, so events raised while the
        /// note is displayed do not enable OK. AutoSave is off so edits wait for OK.
        /// </summary>
        private void LoadNotesEditor()
        {
            // Setup Notes
            _editor = new NotesEditor();
            _editor.NoteCreated += _editor_NoteChanged;
            _editor.NoteUpdated += _editor_NoteChanged;
            _editor.NoteDeleted += _editor_NoteChanged;
            _editor.NoteTouched += _editor_NoteChanged;

            _editor.AutoSave = false;

            _editor.Dock = DockStyle.Fill;
            this._editor.InitNotesEditor(NoteOwner.Media);
            this.tabNotes.Controls.Add(_editor);
            
            // If the media is not an INoteContainer, the as cast passes null.
            this._editor.DisplayNote(this.Media as INoteContainer);  
                        
            _editor.ResizeMe();
        }

        private void _editor_NoteChanged(object sender, FTM.Shared.EventArgs<INote> e)
        {
            if (_initializing)
                return;

            _noteChanged = true;
            EnableOkButton();
        }
        #endregion Notes

        #region DarkRoom

        private static readonly Size _dlgWithDarkRoomMinSize = new Size(1045, 650);
        /// <summary>
        /// Saves the current minimum so DarkRoomClosed can restore it after the larger dark room
        /// minimum.
        /// </summary>
        private void MediaViewer_DarkRoomOpening()
        {
            _prevMinSize = MinimumSize;
            MinimumSize = _dlgWithDarkRoomMinSize;
        }

        /// <summary>
        /// Executes the command. On an exception it returns Decline and records nothing. On success
        /// it shows the changed media, stores the command for Cancel if the list still exists, and
        /// returns TakeOwnership. OK is re-evaluated later, when the dark room closes.
        /// </summary>
        public MediaViewerHostResponse ApproveChanges(IMedia changedMedia, FTMCommand applyChangesCommand)
        {
            try
            {
                applyChangesCommand.Execute();
                _imageChanged = true;
            }
            catch (Exception)
            {
                return MediaViewerHostResponse.Decline;
            }
            
            mediaViewer.DisplayMediaObject(changedMedia);
            if (_mediaChanges != null)
            {
                _mediaChanges.Add(applyChangesCommand);
            }

            return MediaViewerHostResponse.TakeOwnership;
        }

        /// <summary>
        /// Restores the saved minimum only once, then clears it; a reported change flags the image
        /// and re-evaluates OK.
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

        /// <summary>
        /// ORs every field comparison with the sticky flags. Typing a caption and then restoring
        /// the original text disables OK again unless a flag is set.
        /// </summary>
        private void EnableOkButton()
        {
            bool enabled = false;

            enabled |= textBoxCaption.Text != _presenter.Media.Caption;
            enabled |= textBoxDate.Text != _presenter.Media.Date;
            enabled |= labelCategoriesList.Text != _originalCategories;
            enabled |= textBoxDescription.Text != _presenter.Media.Description;
            enabled |= chkMarkPrivate.Checked != (_presenter.Media.IsPrivate);
            enabled |= _editedCategories;
            enabled |= _foundMissingMedia;
            enabled |= _imageChanged;
            enabled |= _noteChanged;

            btnOK.Enabled = enabled;
        }

        /// <summary>
        /// Escape while the magnifier is on goes to OnKeyDown and is consumed, so the dialog's
        /// CancelButton does not close the form.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape && this.mediaViewer.IsMagnifierOn)
            {
                this.OnKeyDown(new KeyEventArgs(keyData));
                return true;
            }

            return base.ProcessDialogKey(keyData);
        }
        #endregion DarkRoom

        #region DarkRoomHost

        /// <summary>
        /// Acts only when the host is hidden or has no child; buttons and layout are disabled
        /// before the child appears.
        /// </summary>
        public void ShowElementHost(System.Windows.UIElement child)
        {
            if (elementHost == null)
                return;

            if (!elementHost.Visible || elementHost.Child == null)
            {             
                EnableButtonsAndPanel(false);
                elementHost.Child = child;
                elementHost.Visible = true;              
            }
        }
       
        /// <summary>
        /// Re-enables controls before hiding and then drops the child, so the next ShowElementHost
        /// call attaches a fresh one.
        /// </summary>
        public void HideElementHost()
        {
            if (elementHost == null)
                return;

            if (elementHost.Visible)
            {
                EnableButtonsAndPanel(true);
                elementHost.Visible = false;
                elementHost.Child = null;
            }
        }

        /// <summary>
        /// Disabling forces OK off, but enabling recomputes it through EnableOkButton rather than
        /// switching it on unconditionally.
        /// </summary>
        private void EnableButtonsAndPanel(bool enable)
        {
            panelLayout.Enabled = enable;
           
            if(enable)
                EnableOkButton();
            else
                btnOK.Enabled = enable;
            
            btnLinks.Enabled = enable;
            buttonCancel.Enabled = enable;
            btnPrint.Enabled = enable;
            buttonHelp.Enabled = enable;
        }

        #endregion
    }
}
