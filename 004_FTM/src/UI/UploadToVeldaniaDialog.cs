/*
 * Collects tree upload options and, on OK, runs a bulk upload inside a separate progress dialog.
 * The options live in a hosted WPF control that Load fetches from elementHost, and private
 * properties read them back, so nothing option-related works before Load. A terms checkbox gates
 * OK for registrants who have not yet accepted terms. btnOK_Click needs a connected state and a
 * login, then RunExport counts the attempt, hides this form, runs the progress dialog and shows an
 * error unless the upload succeeded or was cancelled; Completed tells the caller whether it
 * succeeded.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using FTM.Connectivity;
using FTM.Data;
using FTM.Export;
using FTM.Shared;
using FTM.Services;
using FTM.Shared.Services;
using FTM.Sync.Shared;
using FTM.UI.Common.Services;
using FTM.UI.CustomMessageBoxes;
using FTM.UI.PlanModule.SpecificSyncEntities;
using FTM.UI.PlanModule.Views;
using FTM.WPFControls;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;
using Microsoft.VisualBasic;

namespace FTM.UI
{
    [ToolboxItem(false)]
	[System.Runtime.InteropServices.ComVisible(true)]
    public class UploadToVeldaniaDialog : Form
    {
		private IDataService _db = null;
		private WorkItem _workItem = null;
        private VeldaniaSyncExportProvider _exporter = null;
        private ISyncService _syncService = null;
        private global::FTM.UI.Common.ProgressDialog progressDlg = null;
        internal System.Diagnostics.Stopwatch _stopwatch;
        protected bool IsCancelling { get { return progressDlg != null && progressDlg.IsCancelling; } }

        public Endpoint Endpoint { get; set; }
        public bool Completed { get; set; }
        public bool LoggedIn { get; set; }
        /// <summary>
        /// Reads the checkbox live; the constructor hides it, so the user cannot change it in this
        /// dialog.
        /// </summary>
        public bool UploadWithoutLinking
        {
            get { return radUploadOnly.Checked; }
        }
		/// <summary>
		/// Write-only; setting it also sets the window title.
		/// </summary>
		public Destination Destination
		{
			set
			{
				_destination = value;
				this.Text = global::FTM.Shared.GlobalStrings.UploadToVeldaNia;
			}
		}

		private bool _firstRun = true;
        private UploadToVeldaniaDialog()
        {
            this.helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }
		public UploadToVeldaniaDialog(IDataService db, WorkItem wi)
		{
			_db = db;
            _workItem = wi;
            // Get with true throws if the service is not registered.
            _syncService = _workItem.RootWorkItem.Services.Get<ISyncService>(true);
			InitializeComponent();
            this.pictureBox1.Image = global::FTM.Shared.GlobalResources.share_tree;
            this.label3.Text = global::FTM.Properties.Resources.LinkedTreeBlurb;
			this.helpProvider.HelpNamespace = global::FTM.Shared.Utils.GetHelpFilePath();
			this.radUploadOnly.Visible = false;
			// The _initializing flag mutes checkBoxAcceptTerms_CheckedChanged, so this default
			// neither enables OK nor overwrites the saved AcceptedTerms setting.
			_initializing = true;
			this.checkBoxAcceptTerms.Checked = true;
			_initializing = false;
		}

        public IUploadSyncEntity SyncEntity { get; private set; }

		/// <summary>
		/// The base class handles shortcuts first; F1 then always opens help and is reported as
		/// handled.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			bool retValue = base.ProcessCmdKey(ref msg, keyData);
			if (keyData == Keys.F1)
			{
				this.buttonHelp_Click(null, null);
				retValue = true;
			}

			return retValue;
		}

        /// <summary>
        /// Returns dlg.Success, so a blank name, a cancel or a failure all return false.
        /// </summary>
        private bool RunExport(bool uploadOnly)
        {
            // TreeName reads the hosted control, so Load must have run before this.
            if (string.IsNullOrWhiteSpace(TreeName))
            {
                MessageBox.Show(this, global::FTM.Shared.GlobalStrings.FenberaTreeNameRequired, global::FTM.Shared.GlobalStrings.SyncError,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            string errMsg;
            bool success = false;

            // register upload attempt
            using (var ts = new TreeStatistics())
            {
                // Counted before uploading, so cancelled and failed attempts count too; with no
                // stats record nothing is counted.
                var stats = ts.FindProject(Shared.FileUtils.FtmProjectId, true);
                if (stats != null)
                {
                    stats.BulkAttemptCount++;
                    ts.UpdateProject(stats);
                }
            }

            using (var dlg = new global::FTM.UI.PlanModule.BulkUploadProgressDialog(uploadOnly, _workItem.Services.Get<IFTMMessageBoxService>()))
            {
                try
                {
                    // Hide the upload dialog
                    this.Hide();

                    try
                    {
                        // Push out the data
                        var options = new SyncImportOptions
                        {
                            TreeName = TreeName,
                            TreeRights = TreeRights,
                            ExcludeInSearch = ExcludeInSearch,
                            SyncAutomatically = SyncAutomatically
                        };
                        try
                        {
                            // If reading FileName throws, the tree name is used as FtmFilename and
                            // FtmFullFilename stays unset.
                            options.FtmFullFilename = _db.FileName;
                            options.FtmFilename = System.IO.Path.GetFileNameWithoutExtension(_db.FileName);
                        }
                        catch
                        {
                            options.FtmFilename = options.TreeName;
                        }
                        // _db as DataManager gives null for any other IDataService type, and that
                        // null is passed on as is.
                        dlg.InitBulkUpload(_db as DataManager, _workItem.RootWorkItem.Services.Get<ISyncService>(true),
                            options, _workItem.RootWorkItem.Services.Get<ITransferService>(true));
                        dlg.StartPosition = FormStartPosition.CenterParent;
                        global::FTM.Shared.Utils.InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 9,
                            "Sync.BulkUpStart", (System.Collections.Generic.Dictionary<string, object>)null);
                        // Blocks until the bulk upload dialog closes; this form is hidden
                        // meanwhile.
                        dlg.ShowDialog(this);
                        SyncEntity = dlg.SyncEntity;
                    }
                    catch (Exception ex)
                    {
                        // An exception here does not leave the method; the form is shown again and
                        // the failure check below still runs.
                        errMsg = ex.Message;
                    }

					// Re-display the upload dialog
                    this.Show();

                    // A cancel is not reported. Otherwise the message is taken in priority order:
                    // authorization error, no network or lost connection, last error, then a
                    // generic one.
                    if (!dlg.Success && !dlg.IsCancelling)
                    {
                        // Build an appropriate error message.
                        if (!string.IsNullOrEmpty(dlg.AuthorizeErrorMessage))
                        {
                            errMsg = dlg.AuthorizeErrorMessage;
                        }
                        else if (!System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() || !ConnectionIsAlive())
                        {
                            errMsg = global::FTM.Shared.GlobalStrings.ANetworkConnectionErrorOccurreWwhileTryingToUploadYourDataToFenbera;
                        }
                        else if (!string.IsNullOrEmpty(dlg.LastErrorMessage))
                        {
                            errMsg = dlg.LastErrorMessage;
                        }
                        else
                        {
                            errMsg = global::FTM.Shared.GlobalStrings.AnErrorOccurredWhileTryingToUploadYourDataToFenbera;
                        }

                        // Check for instrumentation for customer support
                        if (global::FTM.Shared.Utils.InstrumentationTracer.GetTracerOn<global::FTM.Shared.Instrumentation.SimpleLog>())
                        {
                            dlg.InstrumentSyncError(errMsg);
                        }

                        MessageBox.Show(this, errMsg, global::FTM.Shared.GlobalStrings.SyncError,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // Saved whether or not the upload succeeded.
                    global::FTM.Shared.Settings.Default.SyncAuto = SyncAutomatically;

                    success = dlg.Success;
                }
				finally
				{
					if (dlg != null)
						dlg.Dispose();
				}
            }

            return success;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
			// Without a connection only an alert is shown and this dialog stays open.
			if (_workItem.RootWorkItem.Services.Get<IConnectionManager>().ConnectionState == ConnectionState.Connected)
			{
				if (!WebServiceProxies.FTMSecurity.IsLoggedIn)
				{
					// If the login leaves the user logged out, nothing more happens and the dialog
					// stays open for another try.
					WebServiceProxies.FTMSecurity.Login(false);
				}
				if (WebServiceProxies.FTMSecurity.IsLoggedIn)
				{
					if (!this.RunExport(this.radUploadOnly.Checked))
					{
						// On failure any exporter is cleaned up and the dialog closes with
						// Completed still false.
						if (_exporter != null)
							_exporter.Cleanup(false);
						this.Close();
					}
					else
					{
						// Completed is set before Close so the caller can read it once ShowDialog
						// returns.
						this.Completed = true;
						this.Close();
					}
				}
			}
    		else
			{
				FenberaCustomMessageBoxHelper.ShowNoNetworkAlert(_workItem.Services.Get<IFTMMessageBoxService>());
			}
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            global::FTM.Shared.HelpUtility.ShowHelp(this.helpProvider.HelpNamespace, this.helpProvider.GetHelpNavigator(this), this.helpProvider.GetHelpKeyword(this));

        }

        private void radUploadOnly_CheckedChanged(object sender, EventArgs e)
        {
            // The blurb follows the upload-only choice.
            this.label3.Text = radUploadOnly.Checked ? global::FTM.Properties.Resources.UnlinkedTreeBlurb : global::FTM.Properties.Resources.LinkedTreeBlurb;
        }

		private void termsLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			global::FTM.Shared.Utils.OpenUrlInBrowser(TaldaTor.Shared.LocationConfiguration.LocationProvider.Current.GarrivikURL.AbsoluteUri);
		}

		private void checkBoxAcceptTerms_CheckedChanged(object sender, EventArgs e)
		{
			// Ignored while _initializing; otherwise OK is enabled only with terms accepted, and
			// the choice is saved to settings at once.
			if (!_initializing)
			{
				btnOK.Enabled = checkBoxAcceptTerms.Checked;
				global::FTM.Shared.Settings.Default.AcceptedTerms = checkBoxAcceptTerms.Checked;
				
			}
		}

        bool _initializing = false;
		/// <summary>
		/// Runs after the constructor; the hosted control is fetched only here, so TreeName and the
		/// upload options cannot be used before Load.
		/// </summary>
		private void UploadToVeldaniaDialog_Load(object sender, EventArgs e)
		{
            _initializing = true;
			// Only registrants who have not accepted terms must tick the box; everyone else gets
			// OK enabled and the checkbox and terms2Link hidden.
			if (WebServiceProxies.FTMSecurity.IsRegistrant && !global::FTM.Shared.Settings.Default.AcceptedTerms)
			{
				checkBoxAcceptTerms.Visible = true;
				checkBoxAcceptTerms.Checked = false;
				btnOK.Enabled = false;
			}
			else
			{
				checkBoxAcceptTerms.Visible = false;
				terms2Link.Visible = false;
				checkBoxAcceptTerms.Checked = true;
				btnOK.Enabled = true;
            }
            // elementHost.Child is the designer's uploadToVeldaniaControl1; the as cast yields
            // null for any other type.
            _uploadToVeldaniaControl = elementHost.Child as UploadToVeldaniaControl;
            // The default tree name is the database file name without its extension.
            TreeName = global::FTM.Shared.Utils.FileNameWithoutExtension(_db.FileName);
            _initializing = false;
		}

        /// <summary>
        /// Starts true, so an error while asking the connection manager is not taken as a lost
        /// connection.
        /// </summary>
        private bool ConnectionIsAlive()
        {
            var retValue = true;
            try
            {
                retValue = _workItem.Services.Get<IConnectionManager>().ConnectionState == ConnectionState.Connected;
            }
            catch (Exception) {}

            return retValue;
        }

        #region Private State
        private Destination _destination;
        private UploadToVeldaniaControl _uploadToVeldaniaControl;

		private string TreeName 
        { 
            get { return _uploadToVeldaniaControl.TreeName; }
            set { _uploadToVeldaniaControl.TreeName = value; }
        }
		private int TreeRights 
        { 
            get { return _uploadToVeldaniaControl.GetTreeRights(); }
        }
		private bool ExcludeInSearch 
        { 
            get { return _uploadToVeldaniaControl.ExcludeSearch; }
        }
		private bool SyncAutomatically 
        { 
            get { return _uploadToVeldaniaControl.SyncAutomatically; }
        }

		/// <summary>
		/// Looks up the privacy endpoint and opens its location in a modal browser; Get with true
		/// throws if the locator service is missing.
		/// </summary>
		private void ShowPrivacy(object sender, EventArgs e)
		{
			ILocatorService locator = _workItem.RootWorkItem.Services.Get<ILocatorService>(true);
			Endpoint privacy = locator.GetEndpoint(global::FTM.Services.Location.SYNCPRIVACY, null);

			ModalBrowserDialog br = new ModalBrowserDialog();
			br.Location = privacy.Location;
			br.ShowDialog();
		}
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.CheckBox radUploadOnly;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Integration.ElementHost elementHost;
        private System.Windows.Forms.CheckBox checkBoxAcceptTerms;
        private System.Windows.Forms.LinkLabel terms2Link;
        private System.Windows.Forms.LinkLabel terms3Link;
        private global::FTM.WPFControls.UploadToVeldaniaControl uploadToVeldaniaControl1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: text, positions and help flags come from the form's resources. The
        /// event wiring here is the only link from controls to the handlers above, and
        /// elementHost.Child is set to the WPF control Load reads back.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UploadToVeldaniaDialog));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.checkBoxAcceptTerms = new System.Windows.Forms.CheckBox();
            this.terms2Link = new System.Windows.Forms.LinkLabel();
            this.terms3Link = new System.Windows.Forms.LinkLabel();
            this.radUploadOnly = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.elementHost = new System.Windows.Forms.Integration.ElementHost();
            this.uploadToVeldaniaControl1 = new global::FTM.WPFControls.UploadToVeldaniaControl();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.helpProvider.SetShowHelp(this.btnOK, ((bool)(resources.GetObject("btnOK.ShowHelp"))));
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.helpProvider.SetShowHelp(this.btnCancel, ((bool)(resources.GetObject("btnCancel.ShowHelp"))));
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProvider.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // checkBoxAcceptTerms
            // 
            resources.ApplyResources(this.checkBoxAcceptTerms, "checkBoxAcceptTerms");
            this.checkBoxAcceptTerms.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxAcceptTerms.Name = "checkBoxAcceptTerms";
            this.helpProvider.SetShowHelp(this.checkBoxAcceptTerms, ((bool)(resources.GetObject("checkBoxAcceptTerms.ShowHelp"))));
            this.checkBoxAcceptTerms.UseVisualStyleBackColor = false;
            this.checkBoxAcceptTerms.CheckedChanged += new System.EventHandler(this.checkBoxAcceptTerms_CheckedChanged);
            // 
            // terms2Link
            // 
            resources.ApplyResources(this.terms2Link, "terms2Link");
            this.terms2Link.Name = "terms2Link";
            this.helpProvider.SetShowHelp(this.terms2Link, ((bool)(resources.GetObject("terms2Link.ShowHelp"))));
            this.terms2Link.TabStop = true;
            this.terms2Link.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.termsLink_LinkClicked);
            // 
            // terms3Link
            // 
            resources.ApplyResources(this.terms3Link, "terms3Link");
            this.terms3Link.Name = "terms3Link";
            this.helpProvider.SetShowHelp(this.terms3Link, ((bool)(resources.GetObject("terms3Link.ShowHelp"))));
            this.terms3Link.TabStop = true;
            this.terms3Link.UseCompatibleTextRendering = true;
            this.terms3Link.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.termsLink_LinkClicked);
            // 
            // radUploadOnly
            // 
            resources.ApplyResources(this.radUploadOnly, "radUploadOnly");
            this.radUploadOnly.BackColor = System.Drawing.Color.Transparent;
            this.radUploadOnly.Name = "radUploadOnly";
            this.helpProvider.SetShowHelp(this.radUploadOnly, ((bool)(resources.GetObject("radUploadOnly.ShowHelp"))));
            this.radUploadOnly.UseVisualStyleBackColor = false;
            this.radUploadOnly.CheckedChanged += new System.EventHandler(this.radUploadOnly_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Info;
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.label3);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.helpProvider.SetShowHelp(this.panel1, ((bool)(resources.GetObject("panel1.ShowHelp"))));
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.helpProvider.SetShowHelp(this.pictureBox1, ((bool)(resources.GetObject("pictureBox1.ShowHelp"))));
            this.pictureBox1.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.helpProvider.SetShowHelp(this.label3, ((bool)(resources.GetObject("label3.ShowHelp"))));
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.BackColor = System.Drawing.Color.DarkGray;
            this.label5.Name = "label5";
            this.helpProvider.SetShowHelp(this.label5, ((bool)(resources.GetObject("label5.ShowHelp"))));
            // 
            // elementHost
            // 
            resources.ApplyResources(this.elementHost, "elementHost");
            this.elementHost.Name = "elementHost";
            this.elementHost.Child = this.uploadToVeldaniaControl1;
            // 
            // UploadToVeldaniaDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.terms3Link);
            this.Controls.Add(this.terms2Link);
            this.Controls.Add(this.checkBoxAcceptTerms);
            this.Controls.Add(this.radUploadOnly);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.elementHost);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UploadToVeldaniaDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.Load += new System.EventHandler(this.UploadToVeldaniaDialog_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
