/*
 * Lets the user pick a file to import, works out a project name and destination path from it, lets
 * them change the name or folder, and then hands the import to the presenter. Picking a file whose
 * extension is .ftm or .ftmb goes to the presenter's open or restore call instead. The destination
 * path is kept in _filepath, which CheckProjectPath fills from the folder dialog and the import
 * file name; the save handler rebuilds it when _projectNameSetByUser is true. That flag is set on
 * key release in the name box and stops later browsing from overwriting a typed name. Every import
 * attempt ends in ClearDisplayFields, which resets the flags and disables the controls.
 */
using FTM.Shared;
using FTM.UI.Common;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace FTM.UI.PlanModule
{
    [ToolboxItem(false)]
    public partial class ImportFilePanel : UserControl, INewProjectPanel
    {
        /// <summary>
        /// Only the public constructor sets this, and it rejects null; open, restore, delete and
        /// import requests all go through it.
        /// </summary>
        PlanNewProjectPanelPresenter _presenter = null;
        /// <summary>
        /// Full destination path for the import; until something sets it, the save handler skips
        /// the import.
        /// </summary>
        string _filepath = null;
        /// <summary>
        /// Set only in txtProjectName_KeyUp; cleared by ClearDisplayFields and at the start of an
        /// import.
        /// </summary>
        bool _projectNameSetByUser = false;
        /// <summary>
        /// True from the start of an import until ClearDisplayFields in the finally block resets
        /// it, so key releases in that window do not mark the name as user-set.
        /// </summary>
        bool _projectCreated = false;
        Rectangle _origBounds;
        /// <summary>
        /// The name box text when it got focus, used by KeyUp to detect a real edit.
        /// </summary>
        string _projectNameOrig = string.Empty;

        // Because the form designer likes to have a parameterless constructor available
        private ImportFilePanel()
        {
            SetDisplayColors();
            
            if (InstallerLib.RegistryManager.IsStarterEdition)
            {
                listItemLabel6.Visible = Utils.CurrentLangIsEnglish("de");
            }
        }
        /// <summary>
        /// Subscribes to ParentChanged first; InitializeComponent must run before the folder dialog
        /// and colour settings are touched, because those controls are created there.
        /// </summary>
        public ImportFilePanel(PlanNewProjectPanelPresenter presenter)
        {
            if (presenter == null)
                throw new ArgumentNullException("presenter");

            _presenter = presenter;
            ParentChanged += new EventHandler(Parent_Changed);

            InitializeComponent();

            _origBounds = Bounds;
            // The folder held by this dialog is the destination directory that CheckProjectPath
            // and the save handler build paths from.
            dialogFolderBrowse.SelectedPath = Settings.Default.ProjectFolder;
                        
            SetDisplayColors();
            if (InstallerLib.RegistryManager.IsStarterEdition)
            {
                listItemLabel6.Visible = Utils.CurrentLangIsEnglish("de");
            }
        }

        /// <summary>
        /// Re-reads the project folder and recomputes the path only when a name is present; colours
        /// are refreshed only when the OutlookUiColors bit is set in the flags.
        /// </summary>
        void INewProjectPanel.PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            dialogFolderBrowse.SelectedPath = Settings.Default.ProjectFolder;
            // CheckProjectPath rewrites the name box from the import file, so a typed name is
            // replaced here too.
            if (!String.IsNullOrEmpty(projectNameTextBox.Text))
                CheckProjectPath();

            if ((info & ProgramSettingsInfoChanged.SettingsChanged.OutlookUiColors) != 0)
            {
                SetDisplayColors();
            }
        }

        void SetDisplayColors()
        {
            BackColor = Settings.Default.ControlLightColor;
            labelImportProjectDivider.BackColor = Settings.Default.ControlDarkColor;
        }

        public void ResizeControls()
        {
        }

        /// <summary>
        /// Passes the dialog's folder, the import file's base name and the configured extension
        /// with a leading dot to Utils.FindNextAvailableFileName, and stores the result in
        /// _filepath. Both the location label and the name box are then refreshed from that result;
        /// writing the name box raises textbox_TextChanged.
        /// </summary>
        private void CheckProjectPath()
        {
            _filepath = Utils.FindNextAvailableFileName(dialogFolderBrowse.SelectedPath,
                                                        Utils.FileNameWithoutExtension(txtImportFile.Text), "." + Settings.Default.ProjectExtension, "-", null, false);

            projectLocationTextBox.Text = Utils.PathRemoveSeparator(_filepath);
            projectNameTextBox.Text = Utils.FileNameWithoutExtension(_filepath);
        }

        /// <summary>
        /// Setting the texts raises textbox_TextChanged, which calls EnableButtons; the explicit
        /// disables below match what it does for an empty import file.
        /// </summary>
        public void ClearDisplayFields()
        {
            _projectCreated = false;
            _projectNameOrig = string.Empty;
            _projectNameSetByUser = false;
            txtImportFile.Text = "";
            projectNameTextBox.Text = "";
            projectLocationTextBox.Text = "";
            projectNameTextBox.Enabled = false;
            projectLocationTextBox.Enabled = false;
            btnSaveProject.Enabled = false;
            btnSelectPath.Enabled = false;
        }

        /// <summary>
        /// The name box, location label, folder button and save button all follow one rule: enabled
        /// when an import file is set. The save button also gets highlight colour and bold text
        /// while enabled, and the panel font with no image while disabled.
        /// </summary>
        void EnableButtons()
        {
            if (!String.IsNullOrEmpty(txtImportFile.Text))
            {
                projectNameTextBox.Enabled = true;
                projectLocationTextBox.Enabled = true;
                btnSelectPath.Enabled = true;
                btnSaveProject.Enabled = true;
            }
            else
            {
                projectNameTextBox.Enabled = false;
                projectLocationTextBox.Enabled = false;
                btnSelectPath.Enabled = false;
                btnSaveProject.Enabled = false;
            }

            if (btnSaveProject.Enabled)
            {
                btnSaveProject.BackColor = Settings.Default.ButtonOrangeLightDark;
                btnSaveProject.Font = new System.Drawing.Font(Font.FontFamily, Font.Size, Font.Style | System.Drawing.FontStyle.Bold);
            }
            else
            {
                btnSaveProject.BackColor = System.Drawing.SystemColors.ControlLight;
                btnSaveProject.Image = null;
                btnSaveProject.Font = Font;
            }
        }

        /// <summary>
        /// An empty projectName, or one equal to the default GlobalStrings.ProjectName, is copied
        /// straight into the name box; any other value derives the location and name from
        /// fileToImport. In both cases a non-empty name then goes through CheckProjectPath, which
        /// recomputes the name from the folder and the import file. With projectName "" the box
        /// stays empty, and _filepath keeps its previous value.
        /// </summary>
        public void SetDisplayFields(string fileToImport, string projectName)
        {
            txtImportFile.Text = fileToImport;
            
            if (projectName == string.Empty || projectName == GlobalStrings.ProjectName)
            {
                projectNameTextBox.Text = projectName;
            }
            else if (!string.IsNullOrEmpty(fileToImport))
            {
                projectLocationTextBox.Text = Utils.PathRemoveSeparator(fileToImport);
                projectNameTextBox.Text = Utils.FileNameWithoutExtension(fileToImport);
            }
            if (!string.IsNullOrEmpty(projectNameTextBox.Text))
            {
                CheckProjectPath();
            }
            
            EnableButtons();
        }

        /// <summary>
        /// Save stays disabled while the dialog is open. The dialog is preloaded with the current
        /// file when that file still exists, so reopening starts at the last choice.
        /// </summary>
        public void BrowseForFile()
        {
            btnBrowseForFile.Focus();
            btnSaveProject.Enabled = false;
            if (txtImportFile.Text.Length > 0 && File.Exists(txtImportFile.Text))
            {
                FileInfo fi = new FileInfo(txtImportFile.Text);
                browseDialog.FileName = fi.Name;
                browseDialog.InitialDirectory = fi.DirectoryName;
            }

            // Even if the dialog is cancelled, the block below still runs for a previously chosen
            // existing file and re-enables the controls.
            if (browseDialog.ShowDialog() == DialogResult.OK)
            {
                txtImportFile.Text = browseDialog.FileName;
                string ext = Path.GetExtension(browseDialog.FileName);
                // The comparison is case-insensitive through ToLower, so "Tree.FTM" gives ".ftm"
                // and takes the open path.
                if (!string.IsNullOrEmpty(ext) && ext.ToLower() == ".ftm")
                {
                    _presenter.DoOpenFtmFile(browseDialog.FileName);
                    // Clearing empties txtImportFile, so the existence check below fails and
                    // nothing more happens for these files.
                    ClearDisplayFields();
                }
                else if (!string.IsNullOrEmpty(ext) && ext.ToLower() == ".ftmb")
                {
                    _presenter.DoRestoreFtmBackupFile(browseDialog.FileName);
                    ClearDisplayFields();
                }
            }

            if (txtImportFile.Text != string.Empty && File.Exists(txtImportFile.Text))
            {
                // A name the user typed is kept unless the box was emptied.
                if (!_projectNameSetByUser || projectNameTextBox.Text == string.Empty)
                {
                    projectLocationTextBox.Text = Utils.PathRemoveSeparator(txtImportFile.Text);
                    string UserData = string.Empty;
                    string filteredName = Utils.FileNameWithoutExtension(txtImportFile.Text);
                    // CheckProjectPath on the next line rewrites the name box again from the
                    // resolved path.
                    projectNameTextBox.Text = Utils.CleanFileName2(filteredName, 100, out UserData,false);
                    CheckProjectPath();
                }

                EnableButtons();
                btnSaveProject.Focus();
            }
        }

        private void btnBrowseForFile_Click(object sender, System.EventArgs e)
        {
            BrowseForFile();
        }

        /// <summary>
        /// A typed name is resolved here rather than through CheckProjectPath, so it is never
        /// renamed to a free variant. An existing file with that name is deleted only after the
        /// user confirms, and the import is abandoned if it still exists afterwards.
        /// </summary>
        private void btnSaveProject_Click(object sender, System.EventArgs e)
        {
            // ok we have the path, but if the name was changed then we should really build the path here before importing
            if (_projectNameSetByUser)
            {
                string UserData = string.Empty;
                string filteredName = Utils.CleanFileName2(projectNameTextBox.Text, 100, out UserData, true);

                // For example, folder C:\Projects and cleaned name Smith give C:\Projects\Smith
                // followed by a dot and the configured extension.
                string fullname = string.Format(@"{0}\{1}.{2}", dialogFolderBrowse.SelectedPath, filteredName, Settings.Default.ProjectExtension);

                // has this name been taken since the user set the name, but before he saved (admittedly this is a really short time frame)
                if (System.IO.File.Exists(fullname))
                {
                    if (MessageBox.Show(string.Format(GlobalStrings.PlanTreeExistsWarningFormat, projectNameTextBox.Text), GlobalStrings.PlanTreeExistsCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
                    {
                        // we didn't do the delete here b/c if there was problem, we would lose the file
                        // now we should be able to delete the file without problem, and because we already
                        // warned them, we're almost sure to have the same answer upon delete, so make it
                        // so that we have no problem down the line due to locking, and it doesn't matter now
                        _presenter.DoDeleteFtmFile(fullname);

                        if (System.IO.File.Exists(fullname))
                        {
                            // ok - it will be locked, we won't get anywhere close to replacing it
                            //    or if it does happen to delete (because it's done by something else), we've warned the user
                            return;
                        }
                        else
                            _filepath = fullname; // it did delete so continue and don't set the filename here
                    }
                    else
                    {
                        // version of the name is already taken
                        return;
                    }
                }
                else
                {
                    // ok the version of the plan tree name the user wrote is available, lets go with it
                    _filepath = fullname;
                }
            }


            // _filepath is null or empty when no path was ever computed, for example when the name
            // box was empty after SetDisplayFields.
            if (!string.IsNullOrEmpty(txtImportFile.Text) && _presenter != null && !string.IsNullOrEmpty(_filepath))
            {
                try
                {
                    _projectCreated = true;
                    _projectNameSetByUser = false; // save doesn't make sense for name changes anymore
                    Utils.CheckIfPathForFileExists(_filepath, true);
                    // The file is always imported unlinked and with no sync state.
                    _presenter.ImportFile(txtImportFile.Text, _filepath, linkAction: LinkedUnlinkedAction.Unlinked, syncState: null);
                }
                catch (DirectoryNotFoundException)
                {
                    MessageBox.Show(GlobalStrings.CannotAccessDefaultProjectDestination, GlobalStrings.CannotCreateTree, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                }
                catch (Exception ex)
                {
                    // IO and access errors get the file-already-exists warning; any other failure
                    // shows the exception's own message.
                    if (ex is IOException || ex is UnauthorizedAccessException)
                        MessageBox.Show(GlobalStrings.PlanImportError_FileAreadyExist, GlobalStrings.PlanImportError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    else
                        MessageBox.Show(ex.Message, GlobalStrings.PlanImportError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // even if the save failed, a message is shown, and the user needs to start the new project panel, there's no need 
                    //    to keep the old password or filename around (except for the user saving it manually)
                    ClearDisplayFields();
                }
            }
        }

        /// <summary>
        /// Keeps reopening the folder dialog until the user cancels or picks a folder that passes
        /// Utils.TestFileCreation. A failing folder is reset to the configured project folder
        /// before the dialog reopens.
        /// </summary>
        private void btnSelectPath_Click(object sender, System.EventArgs e)
        {
            // should be the same conditions as the project dialog box
            if (!string.IsNullOrEmpty(txtImportFile.Text) && _presenter != null)
            {
                if (string.IsNullOrEmpty(dialogFolderBrowse.SelectedPath))
                    dialogFolderBrowse.SelectedPath = Settings.Default.ProjectFolder;

                while (dialogFolderBrowse.ShowDialog() == DialogResult.OK)
                {
                    if (Utils.TestFileCreation(dialogFolderBrowse.SelectedPath))
                    {
                        // With no typed name, CheckProjectPath uses the newly chosen folder; with
                        // a typed name only the label changes, and the save handler rebuilds
                        // _filepath from the same folder.
                        if (!_projectNameSetByUser || projectNameTextBox.Text == string.Empty)
                        {
                            projectLocationTextBox.Text = Utils.PathRemoveSeparator(txtImportFile.Text);
                            projectNameTextBox.Text = Utils.FileNameWithoutExtension(txtImportFile.Text);
                            CheckProjectPath();
                        }
                        else
                        {
                            projectLocationTextBox.Text = Path.Combine(dialogFolderBrowse.SelectedPath,
                                                                         string.Format("{0}.{1}", projectNameTextBox.Text, Settings.Default.ProjectExtension));
                        }
                        break;
                    }
                    else
                    {
                        dialogFolderBrowse.SelectedPath = Settings.Default.ProjectFolder;
                    }
                }
            }
        }

        /// <summary>
        /// The baseline is captured only while the name is still automatic, so later edits are
        /// compared against the generated name.
        /// </summary>
        private void txtProjectName_Enter(object sender, EventArgs e)
        {
            if (!_projectNameSetByUser)
                _projectNameOrig = projectNameTextBox.Text;
        }

        /// <summary>
        /// A blank or whitespace-only name is regenerated from the import file; a typed name only
        /// updates the location label to folder\name.extension.
        /// </summary>
        private void txtProjectName_Leave(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(projectNameTextBox.Text.Trim()))
            {
                CheckProjectPath();
            }
            else if (_projectNameSetByUser)
            {
                projectLocationTextBox.Text = Path.Combine(dialogFolderBrowse.SelectedPath,
                                                         string.Format("{0}.{1}", projectNameTextBox.Text, Settings.Default.ProjectExtension));
            }
        }

        /// <summary>
        /// Only a release without Ctrl, Alt or Shift counts, and only while no import is running.
        /// It marks the name as user-set when the text is non-empty and differs from the baseline;
        /// for example, changing "smith" to "smith2" sets the flag.
        /// </summary>
        private void txtProjectName_KeyUp(object sender, KeyEventArgs e)
        {
            if (!_projectCreated && !_projectNameSetByUser && !e.Control && !e.Alt && !e.Shift && projectNameTextBox.Text.Length > 0 && projectNameTextBox.Text != _projectNameOrig)
            {
                _projectNameSetByUser = true;
            }
        }

        private void Parent_Changed(object sender, EventArgs e)
        {
            // Hooks the new parent's Resize so ResizeControls runs whenever the parent changes
            // size.
            if (Parent != null)
                Parent.Resize += new EventHandler(Parent_Resize);
        }

        private void Parent_Resize(object sender, EventArgs e)
        {
            ResizeControls();
        }

        /// <summary>
        /// The import box is read-only, so any unmodified key or Ctrl+V is swallowed and opens the
        /// file dialog instead.
        /// </summary>
        private void txtImportFile_KeyDown(object sender, KeyEventArgs e)
        {
            if ((!e.Control && !e.Alt && !e.Shift) ||
                (e.Control && e.KeyCode == Keys.V))
            {
                e.SuppressKeyPress = true;
                BrowseForFile(); 
            }
        }

        private void projectLocationTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if ((!e.Control && !e.Alt && !e.Shift) ||
                (e.Control && e.KeyCode == Keys.V))
            {
                e.SuppressKeyPress = true;
                btnSelectPath_Click(null, null);            
            }
        }

        /// <summary>
        /// Enter with no modifiers first applies the Leave logic for a typed name, so the location
        /// label is current, and then runs the save handler as if the button were clicked.
        /// </summary>
        private void projectNameTextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (!e.Control && !e.Alt && !e.Shift && e.KeyCode == Keys.Enter)
            {
                bool origsetbyuser = _projectNameSetByUser;

                if (_projectNameSetByUser)
                    txtProjectName_Leave(this, null);

                if (origsetbyuser == false || origsetbyuser == _projectNameSetByUser)
                    btnSaveProject_Click(projectNameTextBox, null);
            }

        }

        /// <summary>
        /// Shared by the import box and the name box. A non-empty name is cleaned, with a limit of
        /// 100, and written back only when the helper reports something in UserData; that write
        /// raises this handler again.
        /// </summary>
        private void textbox_TextChanged(object sender, EventArgs e)
        {
            string TextBoxString = projectNameTextBox.Text;
            string TestString = "";
            if (TextBoxString.Length > 0)
            {
                // ok, only clean the project name text box if we have something in it
                string UserData;
                TestString = Utils.CleanFileName2(TextBoxString, 100, out UserData, true) ;
                if (!String.IsNullOrEmpty(UserData))
                    projectNameTextBox.Text = TestString;
            }
            EnableButtons();                      // we have to check this after we've checked projectNameTextBox
        }

        private void projectNameTextBox_KeyDown(object sender, KeyEventArgs e)
        {

        }
    }
}
