/*
 * Builds a new planning project from a FamilySearch tree download. On load the panel checks login
 * through the presenter and shows a login overlay when that fails. Saving runs the download on a
 * background thread under a modal progress dialog. The result is serialized to a temp file and
 * imported into the project path shown in the location label. Worker-thread callbacks are
 * marshalled back with BeginInvoke before touching controls, and _progressDlg and the cancellation
 * source are shared between the UI thread and that worker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using FTM.Connectivity;
using FTM.Services.FamilySearch;
using FTM.Shared;
using FTM.UI.Common;
using Newtonsoft.Json;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// code saved for later implementation of using FamilySearch models
    /// </summary>
    [ToolboxItem(false)]
    public partial class FamilySearchPanel : UserControl, INewProjectPanel
    {
        #region INewProjectPanel Members

        public FamilySearchPanel(PlanNewProjectPanelPresenter presenter)
        {
            _presenter = presenter;

            // Subscribed before InitializeComponent so that each new parent gets a Resize handler
            // that forwards to ResizeControls.
            this.ParentChanged += new System.EventHandler(Parent_Changed);
            InitializeComponent();

            dialogFolderBrowse.SelectedPath = FTM.Shared.Settings.Default.ProjectFolder;
            SetDisplayColors();

            // Path.GetTempPath ends with a separator, so this gives an FTM subfolder of the temp
            // directory, created if needed; the downloaded tree is written to _blankTempFile there
            // before import.
            _tempPath = Path.GetTempPath() + @"FTM\";
            if (!Directory.Exists(_tempPath))
            {
                Directory.CreateDirectory(_tempPath);
            }
            _blankTempFile = _tempPath + @"PM3_blank.PM3";
        }
        PlanNewProjectPanelPresenter _presenter;

        public PlanNewProjectPanelPresenter Presenter
        {
            get { return _presenter; }
            set { _presenter = value; }
        }

        void INewProjectPanel.PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            dialogFolderBrowse.SelectedPath = FTM.Shared.Settings.Default.ProjectFolder;
            // The available name is only recomputed when a name exists, because CheckProjectPath
            // builds the file name from the name box.
            if (!string.IsNullOrEmpty(txtProjectName.Text))
            {
                CheckProjectPath();
            }
            // SettingsChanged is used as a bit-flag set, so colors are only reapplied when the
            // General bit is among the changes.
            if ((info & ProgramSettingsInfoChanged.SettingsChanged.General) != ProgramSettingsInfoChanged.SettingsChanged.None)
            {
                SetDisplayColors();
            }
        }

        void SetDisplayColors()
        {
            this.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            panel1.BackColor = FTM.Shared.Settings.Default.ControlColor;
        }

        public void ResizeControls()
        {
            // Intentionally left blank
        }

        /// <summary>
        /// Disables name entry and saving and resets both flags, so the next name edit counts as a
        /// new user entry.
        /// </summary>
        public void ClearDisplayFields()
        {
            txtProjectLocation.Text = "";
            txtProjectName.Text = "";

            txtProjectLocation.Enabled = false;
            txtProjectName.Enabled = false;

            btnSaveProject.Enabled = false;
            btnSaveProject.BackColor = System.Drawing.SystemColors.ControlLight;
            btnSaveProject.Image = null;
            btnSaveProject.Font = Font;
            btnSelectPath.Enabled = false;

            _projectCreated = false;

            _userTypedProjectName = false;
        }

        #endregion

        private string _filepath;

        /// <summary>
        /// Asks Utils for a free file name in the chosen folder, using the settings extension and
        /// "-" as separator. The full path goes to the location label and the bare name back into
        /// the name box. Setting the name fires txtProjectName_TextChanged, which rebuilds the
        /// location text from that name.
        /// </summary>
        void CheckProjectPath()
        {
            _filepath = Utils.FindNextAvailableFileName(
                    dialogFolderBrowse.SelectedPath, txtProjectName.Text, "." + FTM.Shared.Settings.Default.ProjectExtension, "-", null, false);
            txtProjectLocation.Text = FTM.Shared.Utils.PathRemoveSeparator(_filepath);
            txtProjectName.Text = FTM.Shared.Utils.FileNameWithoutExtension(_filepath);
        }

        /// <summary>
        /// Tells a name typed by the user apart from one filled in by code, so that picking a
        /// folder does not overwrite a typed name.
        /// </summary>
        private bool _projectCreated;
        private bool _userTypedProjectName;

        private void Parent_Changed(object sender, System.EventArgs e)
        {
            if (this.Parent != null)
                this.Parent.Resize += new System.EventHandler(this.Parent_Resize);
        }

        private void Parent_Resize(object sender, System.EventArgs e)
        {
            ResizeControls();
        }

        /// <summary>
        /// Runs on button click and on Return in the name box. If login fails, the login overlay is
        /// shown and nothing is saved.
        /// </summary>
        private void btnSaveProject_Click(object sender, EventArgs e)
        {
            //Check for login
            if (!_presenter.LoginToFamilySearch())
            {
                ShowLoginButton(true);
                return;
            }
            string filePath = txtProjectLocation.Text;
            // An existing file is only replaced after the user confirms. If the presenter's delete
            // leaves the file in place, the save is dropped with no further message.
            if (File.Exists(filePath))
            {
                if (MessageBox.Show(
                        string.Format(FTM.Shared.GlobalStrings.PlanTreeExistsWarningFormat, txtProjectName.Text),
                        FTM.Shared.GlobalStrings.PlanTreeExistsCaption,
                        MessageBoxButtons.OKCancel,
                        MessageBoxIcon.Warning) == DialogResult.OK)
                {
                    _presenter.DoDeleteFtmFile(filePath);
                    if (File.Exists(filePath))
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            // DownloadTree returns only once the modal progress dialog closes, so this event is
            // logged afterwards. For 8 generations with complete families the message is
            // "FamilySearchDownloadTree.8_True".
            DownloadTree();
            string message = string.Format("FamilySearchDownloadTree.{0}_{1}", numericUpDownNumGens.Value, rbCompleteFamilies.Checked);
            Shared.Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, 1, message, null);
        }

        private void btnSelectPath_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(labelNameOfProject.Text) && _presenter != null)
            {
                if (string.IsNullOrEmpty(dialogFolderBrowse.SelectedPath))
                {
                    dialogFolderBrowse.SelectedPath = Shared.Settings.Default.ProjectFolder;
                }
                // Reopens the folder dialog after a folder where Utils.TestFileCreation fails,
                // starting again from the settings folder. The loop ends on Cancel or on the first
                // folder that passes.
                while (dialogFolderBrowse.ShowDialog() == DialogResult.OK)
                {
                    if (!Utils.TestFileCreation(dialogFolderBrowse.SelectedPath))
                    {
                        dialogFolderBrowse.SelectedPath = Shared.Settings.Default.ProjectFolder;
                        continue;
                    }
                    // A name typed by the user is kept as it is. Otherwise the name is recomputed
                    // so it is free in the new folder.
                    if (!_userTypedProjectName || txtProjectName.Text == string.Empty)
                    {
                        CheckProjectPath();
                    }
                    break;
                }
            }
        }

        private void txtProjectName_Leave(object sender, EventArgs e)
        {
            btnSaveProject.Enabled = !string.IsNullOrEmpty(txtProjectName.Text.Trim());
        }

        private void txtProjectLocation_KeyDown(object sender, KeyEventArgs e)
        {
            if (!(e.Control || e.Alt || e.Shift) ||
                 (e.Control && e.KeyCode == Keys.V))
            {
                e.SuppressKeyPress = true;
                btnSelectPath_Click(null, null);
            }
        }

        private void txtProjectName_KeyUp(object sender, KeyEventArgs e)
        {
            btnSaveProject.Enabled = !string.IsNullOrEmpty(txtProjectName.Text.Trim());

            // Only an unmodified key press sets the flag, and only before a project is created.
            if (!_projectCreated && !_userTypedProjectName && !e.Control && !e.Alt && !e.Shift)
            {
                _userTypedProjectName = true;
            }
        }

        private void txtProjectName_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (!e.Control
                && !e.Alt
                && !e.Shift
                && e.KeyCode == Keys.Return)
            {
                // Holds the typed flag from before the Leave handler runs, so the save check below
                // compares against it.
                bool finishedTypingVal = _userTypedProjectName;

                if (_userTypedProjectName)
                {
                    txtProjectName_Leave(this, null);
                }

                // Return saves only when the save button is enabled, which needs a non-blank
                // trimmed name.
                if (btnSaveProject.Enabled && (!finishedTypingVal || finishedTypingVal == _userTypedProjectName))
                {
                    // Create the project
                    btnSaveProject_Click(txtProjectName, null);
                }
            }
        }

        private void txtProjectName_TextChanged(object sender, EventArgs e)
        {
            string name = txtProjectName.Text.Trim();
            string nameClean = string.Empty;
            if (!string.IsNullOrEmpty(name))
            {
                string startOfChange;
                // Cleans the trimmed name to at most 100 characters. A non-empty startOfChange
                // means it was altered, and writing it back raises this handler again with the
                // clean text.
                nameClean = Utils.CleanFileName2(name,
                    100, out startOfChange, true);
                if (!string.IsNullOrEmpty(startOfChange))
                {
                    txtProjectName.Text = nameClean;
                }
            }

            string path = dialogFolderBrowse.SelectedPath;
            try
            {
                // With folder C:\Trees and clean name Smith the location becomes C:\Trees\Smith
                // plus "." and the settings extension. With no clean name it is just the folder.
                if (!string.IsNullOrEmpty(nameClean))
                    path = Path.Combine(dialogFolderBrowse.SelectedPath, nameClean + "." + Settings.Default.ProjectExtension);
                txtProjectLocation.Text = Utils.PathRemoveSeparator(path);
            }
            catch (Exception)
            {
                txtProjectLocation.Text = Utils.PathRemoveSeparator(path);
            }
        }

        public string TreeName
        {
            set
            {
                // Off the UI thread the update is posted with BeginInvoke and the setter returns
                // at once. This setter is the only place that re-enables the UI after InitUI
                // disables it.
                if (InvokeRequired)
                {
                    BeginInvoke((Action)(() =>
                    {
                        txtProjectName.Text = value + " " + GlobalStrings.FamilyTree;
                        EnableUi(true);
                    }));
                    return;
                }
                
                txtProjectName.Text = value + " " + GlobalStrings.FamilyTree;
                EnableUi(true);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            InitUI();
        }

        private void InitUI()
        {
            // Keeps the name box and save button disabled, with the progress bar and communication
            // label showing, until TreeName is set.
            EnableUi(false);

            if (_presenter.LoginToFamilySearch()) 
            {
                _presenter.GetFamilySearchTreeName();
                label_Username_data.Text = _presenter.GetFamilySearchTreeNameUserName();
                ShowLoginButton(false);
            }
            else
            {
                ShowLoginButton(true);
            }
        }

        /// <summary>
        /// When shown, the overlay is docked to fill the panel and brought to the front, covering
        /// every other control.
        /// </summary>
        private void ShowLoginButton(bool show)
        {
            if (show)
            {
                tableLayoutPanelLogin.Visible = true;
                tableLayoutPanelLogin.Dock = DockStyle.Fill;
                tableLayoutPanelLogin.BringToFront();
            }
            else
            {
                tableLayoutPanelLogin.Visible = false;
            }
        }

        private void EnableUi(bool enable)
        {
            txtProjectName.Enabled = enable;
            labelCommWithFs.Visible = !enable;
            btnSaveProject.Enabled = enable;
            progressBar1.Visible = !enable;
        }


        /// <summary>
        /// Runs on the FsDownloadThread thread. A fresh cancellation source is made per download,
        /// so CancelDownload reaches only the current one.
        /// </summary>
        private void DownloadThread()
        {
            _cancellationTokenSource = new CancellationTokenSource();

            var progress = new DownloadProgress(_progressDlg);

            // textBoxRootId appears only after labelCommWithFs is double-clicked. An empty value
            // is passed on as an empty root id.
            var rootId = string.IsNullOrEmpty(textBoxRootId.Text) ? string.Empty : textBoxRootId.Text;
            _cancelToken = _cancellationTokenSource.Token;

            // The generation count comes from numericUpDownNumGens, which the designer limits to 1
            // through 8.
            _downloadTask = Presenter.StartFamilySearchDownload(rootId,
                (int)numericUpDownNumGens.Value,
                rbCompleteFamilies.Checked,
                progress,
                _cancelToken);

            // The continuation gets the cancellation token, so if cancel is requested before it is
            // scheduled, the continuation is cancelled and never runs.
            _downloadTask.ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    if (InvokeRequired)
                    {
                        BeginInvoke((Action)(HandleError));
                        return;
                    }
                    HandleError();
                    return;
                }

                // Convert data
                File.WriteAllText(_blankTempFile, 
                    JsonConvert.SerializeObject(t.Result.Data, new JsonSerializerSettings
                    {
                        Converters = new JsonConverter[] { new JsonFsPersonConverter() }
                    })
                );

                if (InvokeRequired)
                {
                    BeginInvoke((Action)(ImportTree));
                    return;
                }
                ImportTree();
            }, _cancelToken);
        }

        private void HandleError()
        {
            _progressDlg.Dispose();
            MessageBox.Show(GlobalStrings.ErrorDownloadingFromFamilySearch, GlobalStrings.Error);
        }

        private void ImportTree()
        {
            _progressDlg.Dispose();
            // Imports the downloaded temp file into the location shown in the label as an unlinked
            // tree with no sync state.
            _presenter.ImportFile(_blankTempFile, txtProjectLocation.Text, linkAction: LinkedUnlinkedAction.Unlinked, syncState: null);
        }

        private void CancelDownload(object sender, EventArgs e)
        {
            // Null-conditional because cancel can arrive before DownloadThread has made the
            // source.
            _cancellationTokenSource?.Cancel();
        }

        private void DownloadTree()
        {
            // Two pipe-delimited entries for the ProgressDialog: a message line and a completion
            // line.
            var tasks = new List<string>();
            tasks.Add("message|c||" + GlobalStrings.DownloadingTreeFromFamilySearch);
            tasks.Add("comp|%c+||" + GlobalStrings.Completed);
            // Background thread, so it does not keep the process alive. It copies the UI culture
            // so localized strings match the UI thread.
            var thread = new Thread(DownloadThread) {
                Name = "FsDownloadThread",
                CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                IsBackground = true
            };

            _progressDlg = new ProgressDialog(GlobalStrings.DownloadingTreeFromFamilySearch,
                false, 100, thread, tasks.ToArray())
            {
                StartPosition = FormStartPosition.CenterParent,
                CanCancel = true
            };
            // Cancel in the dialog calls CancelDownload. The handler is removed after ShowDialog
            // returns, then the dialog is disposed and the field cleared.
            _progressDlg.Canceled += CancelDownload;
            _progressDlg.ShowDialog(Parent);
            DialogResult dr = _progressDlg.DialogResult;

            _progressDlg.Canceled -= CancelDownload;
            _progressDlg.Dispose();
            _progressDlg = null;
            thread = null;
        }

        private void labelCommWithFs_DoubleClick(object sender, EventArgs e)
        {
            textBoxRootId.Visible = true;
        }

        private void linkLabelLogIn_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (Presenter.LoginToFamilySearch())
            {
                InitUI();
            }
        }

        internal void ConnectionStateChanged(ConnectionState cs)
        {
            // Any state other than Online shows the login overlay.
            ShowLoginButton(cs != ConnectionState.Online);
        }

        /// <summary>
        /// Signs out, logs the event, and covers the panel with the login overlay.
        /// </summary>
        private void linkLbl_LogInOut_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Presenter.LogoutFromFamilySearch();
            Shared.Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, 1, "FamilySearchSignOut", null);
            ShowLoginButton(true);
        }

        #region Fields

        /// <summary>
        /// Location of blank file
        /// </summary>
        private string _blankTempFile;

        /// <summary>
        /// Location to save temp file after downloading from FS
        /// </summary>
        private string _tempPath;

        /// <summary>
        /// Set by DownloadTree on the UI thread and read by DownloadThread, HandleError and
        /// ImportTree while the modal dialog is open.
        /// </summary>
        private ProgressDialog _progressDlg;

        private Task<ExportPersonResponse> _downloadTask;

        private CancellationToken _cancelToken;
        private CancellationTokenSource _cancellationTokenSource;

        #endregion
    }


}
