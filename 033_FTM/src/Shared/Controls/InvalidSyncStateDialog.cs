/*
 * Handles a sync validation problem recorded in Settings.Default.SyncValidateState and
 * SyncValidateError. The static entry point chooses between a warning, a message box and the
 * caller's action, then reports the service's current state. The dialog reads the state from the
 * service, picks a message, and enables a delete choice, a restore choice or both; with no state
 * it hides both and leaves only OK and Cancel. OK either deletes the local database and reopens
 * it, setting the state to Deleted, or marks the restore as successful.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Shared.Services;
using FTM.Shared;

namespace FTM.Shared.Controls
{
    public class InvalidSyncStateDialog : Form
    {
        /// <summary>
        /// Service used to query the state and to delete, reopen or restore the database; may be
        /// null.
        /// </summary>
        private ISyncService _syncService = null;
        /// <summary>
        /// Null when the service is null or returns no state; this hides both choices and makes OK
        /// only close the form.
        /// </summary>
        private FtmSyncState _syncState = null;
        /// <summary>
        /// The Validating states only show a warning. RestoreSyncError, or Invalid/Error with an
        /// error other than ApiCallExceptionOrTimeout or WrongFenberaAccount, runs showInvalidDialogAction; those two errors get a
        /// message box instead. The current state is returned in every case, or null when
        /// syncService is null.
        /// </summary>
        public static FtmSyncState ShowSyncIsNotValidDialog(ISyncService syncService, Action showInvalidDialogAction = null)
        {
            // Read only to put the tree name into the wrong-account message; a null state formats
            // as an empty name.
            FtmSyncState syncState = null;
            bool showInvalidDialog = false;

            if (Settings.Default.SyncValidateState == SyncValidateState.Validating
                || Settings.Default.SyncValidateState == SyncValidateState.RequireValidation)
            {
                //just show a dialog to tell the user that your sync is being validated
                MessageBox.Show(GlobalStrings.ValidatingSyncMessage, GlobalStrings.ValidatingSync, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (Settings.Default.SyncValidateState == SyncValidateState.RestoreSyncError)
            {
                showInvalidDialog = true;
            }
            else if (Settings.Default.SyncValidateState == SyncValidateState.Invalid || Settings.Default.SyncValidateState == SyncValidateState.Error )
            {
                syncState = syncService?.GetCurrentState();
                showInvalidDialog = true;

                string errorMessage = null;
                if (Settings.Default.SyncValidateError == SyncValidateErrorType.ApiCallExceptionOrTimeout)
                {
                    //for now, assume that this means the user has crossed over to a server where the sync id is not valid
                    errorMessage = GlobalStrings.SyncValidateErrorApiException;
                }
                else if (Settings.Default.SyncValidateError == SyncValidateErrorType.WrongFenberaAccount)
                {
                    errorMessage = String.Format(GlobalStrings.SyncValidateErrorWrongAccountFormatted, syncState?.TreeName);
                }


                if (errorMessage != null)
                {
                    showInvalidDialog = false;
                    // Owned by the first open form; on this path showInvalidDialogAction is not
                    // invoked.
                    MessageBox.Show(Application.OpenForms[0], errorMessage, GlobalStrings.SyncValidateErrorCaption, MessageBoxButtons.OK);
                }
            }

            // show the form if we got one, and it has a shown state
            if (showInvalidDialog && showInvalidDialogAction != null)
            {
                showInvalidDialogAction.Invoke();
            }
            // Queried again after the action has run rather than reusing syncState.
            return syncService?.GetCurrentState();
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblTreeName;
        private System.Windows.Forms.RadioButton radioRestore;
        private System.Windows.Forms.RadioButton radioDelete;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.HelpProvider helpProvider;

        private InvalidSyncStateDialog()
        {
        }

        /// <summary>
        /// Both radio buttons and OK start disabled; which become enabled depends on the state
        /// below.
        /// </summary>
        private InvalidSyncStateDialog(FTM.Shared.Services.ISyncService syncService)
        {
            _syncService = syncService;
            this.InitializeComponent();

            this.radioRestore.Enabled = false;
            this.radioDelete.Enabled = false;
            this.btnOk.Enabled = false;

            bool restoreAvailable = false;
            bool deleteAvailable = false;

            if (_syncService != null)
            {
                _syncState = _syncService.GetCurrentState();
            }

            Text = GlobalStrings.SyncValidateErrorCaption;
            string labelTxt = GlobalStrings.SyncValidateErrorUnknownReason;
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();


            if (Settings.Default.SyncValidateState == SyncValidateState.Invalid 
                        || Settings.Default.SyncValidateState == SyncValidateState.Error )
            {
                switch (Settings.Default.SyncValidateError)
                {
                    case SyncValidateErrorType.UnlinkedOnline:
                        // delete local or relink to cloud
                        labelTxt = GlobalStrings.SyncValidateErrorUnlinkedOnline;
                        restoreAvailable = true;
                        deleteAvailable = true;
                        break;
                    // OnlineTreeDeleted offers only the delete choice.
                    case SyncValidateErrorType.OnlineTreeDeleted:
                        labelTxt = GlobalStrings.SyncValidateErrorOnlineTreeDeleted;
                        restoreAvailable = false;
                        deleteAvailable = true;
                        break;
                    case SyncValidateErrorType.MismatchSyncId:
                        labelTxt = GlobalStrings.SyncValidateErrorMismatchSyncId;
                        restoreAvailable = true;
                        deleteAvailable = true;
                        break;
                    // Other error types keep the unknown-reason text but still offer both choices.
                    default:
                        // delete local or relink to cloud
                        restoreAvailable = true;
                        deleteAvailable = true;
                        break;
                }
            }
            else if (Settings.Default.SyncValidateState == SyncValidateState.RestoreSyncError )
            {
                // In the RestoreSyncError state _syncService must not be null.
                if (_syncState == null)
                {
                    // Queried again with true only when the first query gave no state.
                    _syncState = _syncService.GetCurrentState(true);
                }

                // A missing state or tree name formats as an empty string.
                labelTxt = String.Format(GlobalStrings.SyncValidateErrorRestoreErrorFormat, _syncState?.TreeName ?? String.Empty);
                restoreAvailable = true;
                deleteAvailable = true;
            }

            label1.Text = labelTxt;

            // With a state, OK stays disabled until a radio button is checked.
            if (_syncState != null)
            {
                lblTreeName.Text = _syncState.TreeName;
                radioDelete.Enabled = deleteAvailable;
                radioRestore.Enabled = restoreAvailable;
            }
            else
            {
                //don't' show the buttons if they don't apply
                radioDelete.Visible = false;
                radioDelete.Enabled = false;
                radioRestore.Visible = false;
                radioRestore.Enabled = false;

                // Without a state, OK is enabled at once, and btnOk_Click then only closes the
                // form.
                btnOk.Enabled = true;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            if (this._syncState != null)
            {
                // Each choice acts only if its radio button is both checked and enabled. If any
                // delete step throws, the exception is discarded and the state is not set to
                // Deleted.
                if (radioDelete.Checked && radioDelete.Enabled)
                {
                    //delete the local file and reopen the database
                    try
                    {
                        // Read before DeleteDatabase so the database can be reopened with the same
                        // connection after deletion.
                        string cnnString = _syncService.GetConnectionString();

                        _syncService.DeleteDatabase(FileUtils.FtmTreeDataFilePath, _syncState);

                        _syncService.OpenDatabase(cnnString, _syncState.FtmId, true);

                        Settings.Default.SyncValidateState = SyncValidateState.Deleted;
                    }
                    catch { }
                }
                else if (radioRestore.Checked && radioRestore.Enabled)
                {
                    //double check - keep this as a one time shot
                    if (Settings.Default.SyncValidateState != SyncValidateState.RestoreSyncError)
                    {
                        _syncService.SetStateToRestoreState();
                    }

                    // Set whether or not SetStateToRestoreState ran.
                    Settings.Default.SyncValidateState = SyncValidateState.RestoreSuccessful;
                }
            }

            // Runs after either branch, including a failed delete, so the cursor is reset before
            // closing.
            Cursor = Cursors.Default;
            Close();
        }

        private void radioRestore_CheckedChanged(object sender, EventArgs e)
        {
            // Shared by both radio buttons; OK becomes available once either is checked.
            btnOk.Enabled = (radioDelete.Checked || radioRestore.Checked);
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout, text and each control's help settings come from the form's resources; both radio
        /// buttons hook radioRestore_CheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FTM.Shared.Controls.InvalidSyncStateDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.lblTreeName = new System.Windows.Forms.Label();
            this.radioRestore = new System.Windows.Forms.RadioButton();
            this.radioDelete = new System.Windows.Forms.RadioButton();
            this.btnOk = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.helpProvider.SetHelpKeyword(this.label1, resources.GetString("label1.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.label1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label1.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.label1, resources.GetString("label1.HelpString"));
            this.label1.Name = "label1";
            this.helpProvider.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.helpProvider.SetHelpKeyword(this.btnCancel, resources.GetString("btnCancel.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnCancel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnCancel.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnCancel, resources.GetString("btnCancel.HelpString"));
            this.btnCancel.Name = "btnCancel";
            this.helpProvider.SetShowHelp(this.btnCancel, ((bool)(resources.GetObject("btnCancel.ShowHelp"))));
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.helpProvider.SetHelpKeyword(this.btnHelp, resources.GetString("btnHelp.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnHelp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnHelp.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnHelp, resources.GetString("btnHelp.HelpString"));
            this.btnHelp.Name = "btnHelp";
            this.helpProvider.SetShowHelp(this.btnHelp, ((bool)(resources.GetObject("btnHelp.ShowHelp"))));
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.helpProvider.SetHelpKeyword(this.label2, resources.GetString("label2.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.label2, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label2.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.label2, resources.GetString("label2.HelpString"));
            this.label2.Name = "label2";
            this.helpProvider.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
            // 
            // lblTreeName
            // 
            resources.ApplyResources(this.lblTreeName, "lblTreeName");
            this.helpProvider.SetHelpKeyword(this.lblTreeName, resources.GetString("lblTreeName.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.lblTreeName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblTreeName.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.lblTreeName, resources.GetString("lblTreeName.HelpString"));
            this.lblTreeName.Name = "lblTreeName";
            this.helpProvider.SetShowHelp(this.lblTreeName, ((bool)(resources.GetObject("lblTreeName.ShowHelp"))));
            // 
            // radioRestore
            // 
            resources.ApplyResources(this.radioRestore, "radioRestore");
            this.helpProvider.SetHelpKeyword(this.radioRestore, resources.GetString("radioRestore.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.radioRestore, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioRestore.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.radioRestore, resources.GetString("radioRestore.HelpString"));
            this.radioRestore.Name = "radioRestore";
            this.helpProvider.SetShowHelp(this.radioRestore, ((bool)(resources.GetObject("radioRestore.ShowHelp"))));
            this.radioRestore.TabStop = true;
            this.radioRestore.UseVisualStyleBackColor = true;
            this.radioRestore.CheckedChanged += new System.EventHandler(this.radioRestore_CheckedChanged);
            // 
            // radioDelete
            // 
            resources.ApplyResources(this.radioDelete, "radioDelete");
            this.helpProvider.SetHelpKeyword(this.radioDelete, resources.GetString("radioDelete.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.radioDelete, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioDelete.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.radioDelete, resources.GetString("radioDelete.HelpString"));
            this.radioDelete.Name = "radioDelete";
            this.helpProvider.SetShowHelp(this.radioDelete, ((bool)(resources.GetObject("radioDelete.ShowHelp"))));
            this.radioDelete.TabStop = true;
            this.radioDelete.UseVisualStyleBackColor = true;
            this.radioDelete.CheckedChanged += new System.EventHandler(this.radioRestore_CheckedChanged);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.helpProvider.SetHelpKeyword(this.btnOk, resources.GetString("btnOk.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnOk, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnOk.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnOk, resources.GetString("btnOk.HelpString"));
            this.btnOk.Name = "btnOk";
            this.helpProvider.SetShowHelp(this.btnOk, ((bool)(resources.GetObject("btnOk.ShowHelp"))));
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // helpProvider
            // 
            resources.ApplyResources(this.helpProvider, "helpProvider");
            // 
            // InvalidSyncStateDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.radioDelete);
            this.Controls.Add(this.radioRestore);
            this.Controls.Add(this.lblTreeName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InvalidSyncStateDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
