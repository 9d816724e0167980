/*
 * Exports the open tree as a zipped GEDZ file into the temp folder and then uploads it to the
 * destination chosen through the Destination setter. On OK, RunExport builds a
 * GedcomExportProvider from the checkbox and person-selection state, wires its events to the
 * progress handlers, and shows a ProgressDialog modally. That dialog is handed a background thread
 * running ExportThread, which runs the export and then UploadFile. Exporter events update
 * progressDlg through the SetText and range helpers, throttled by updateDivisor. Cancel travels
 * from progressDlg.Canceled to the exporter's and uploader's IsCancelling flags. The thread's
 * outcome becomes the progress dialog's DialogResult, which RunExport turns into a bool.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.Export;
using FTM.Import;
using FTM.Services;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.UI.Common;
using FTM.UI;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI {
	[System.ComponentModel.ToolboxItem(false)]
	public class ExportToVeldaniaDialog : System.Windows.Forms.Form {
		/// <summary>
		/// Cast to DataManager in RunExport and OpenSelectPeople, so any other implementation fails
		/// with an InvalidCastException there.
		/// </summary>
		private TaldaTor.Shared.Interfaces.IDataService _db;
		/// <summary>
		/// Supplies the PeopleFilterDialog instance and the ITransferService used for the upload.
		/// </summary>
		private Microsoft.Practices.CompositeUI.WorkItem _workItem;
		/// <summary>
		/// Replaced by a new provider on each RunExport; read by the progress handlers and
		/// CancelExport.
		/// </summary>
		private global::FTM.Export.ExportProvider _exporter;
		/// <summary>
		/// Stays null until UploadFile runs, which is why CancelExport tests it.
		/// </summary>
		private global::FTM.Shared.FileTransferUpload  _uploader;
		/// <summary>
		/// Created on the first OpenSelectPeople call with radioSelected checked, then reused so
		/// the earlier selection is kept.
		/// </summary>
		private global::FTM.UI.Common.PeopleFilterDialog _pfd;
		/// <summary>
		/// Null until InitializeProgressDialog runs; the event handlers test it before use.
		/// </summary>
		private global::FTM.UI.Common.ProgressDialog progressDlg;

		/// <summary>
		/// Full path of the GEDZ package in the temp directory; the export writes it, and
		/// UploadFile and the byte-progress handler read it.
		/// </summary>
		private string tempFilePath = "";
		/// <summary>
		/// One percent of the current progress range, by integer division: a range of 250 gives 2,
		/// and a range of 99 gives 0, which DoUpdateProgress treats as "update on every item".
		/// </summary>
		private int updateDivisor;
		
		/// <summary>
		/// Times the export and upload together on the export thread.
		/// </summary>
		internal System.Diagnostics.Stopwatch _stopwatch;
		/// <summary>
		/// Set to true in RunExport before it is passed to InitExport.
		/// </summary>
		private bool _createZip;
		/// <summary>
		/// Chooses high-resolution images, the window and progress titles, and the upload target.
		/// </summary>
		private Destination _destination;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button btnSelect;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListBox listSelected;
		private System.Windows.Forms.RadioButton radioSelected;
		private System.Windows.Forms.RadioButton radioAll;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox chkIncludePrivateFacts;
		private System.Windows.Forms.CheckBox chkIncludePrivateNotes;
		private System.Windows.Forms.CheckBox chkIncludeMediaFiles;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.CheckBox chkPrivatizeLivingPeople;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkOnlySelectedItems;
		private System.Windows.Forms.CheckBox chkIncludePrivateMedia;

		/// <summary>
		/// True only once the progress dialog exists and reports a cancel; UploadFile and
		/// IncrementProgressDialog poll it.
		/// </summary>
		protected bool IsCancelling {
			get {
				if (progressDlg != null && progressDlg.IsCancelling)
					return true;
				else
					return false;
			}
		}

        /// <summary>
        /// Write-only; FENBERAPRESS gets the press title and every other value gets the plain
        /// upload title.
        /// </summary>
        public Destination Destination {
            set
            {
                _destination = value;
                if (Destination.FENBERAPRESS == _destination) {
                    this.Text = global::FTM.Shared.GlobalStrings.UploadToVeldaNiaPress;
                }
                else {
                    this.Text = global::FTM.Shared.GlobalStrings.UploadToVeldaNia;
                }
            }
        }

        /// <summary>
        /// Private, so callers must use the constructor that takes a data service and work item.
        /// </summary>
        private ExportToVeldaniaDialog() {
            helpProvider.HelpNamespace = global::FTM.Shared.Utils.GetHelpFilePath();
        }

		/// <summary>
		/// _db is assigned before SetExportFileName, which reads its FileName, and
		/// InitializeComponent runs before helpProvider is used.
		/// </summary>
		public ExportToVeldaniaDialog(IDataService db, Microsoft.Practices.CompositeUI.WorkItem wi) {
			_db = db;
			this._workItem = wi;
			InitializeComponent();

			SetExportFileName(true);

            helpProvider.HelpNamespace = global::FTM.Shared.Utils.GetHelpFilePath();
        }

		/// <summary>
		/// Routes F1 to the help button from any focused child control and reports the key as
		/// handled.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
			bool ret = base.ProcessCmdKey(ref msg, keyData);
			if (keyData == Keys.F1) {
				this.buttonHelp_Click(null, null);
				ret = true;
			}
			return ret;
		}

		/// <summary>
		/// Asks FindNextAvailableFileName for a free .gedz name based on the database file name in
		/// the database's folder, then keeps only that file name and places it under the temp
		/// directory.
		/// </summary>
		private void SetExportFileName(bool init) {
			FileInfo fi = new FileInfo(_db.FileName);
			tempFilePath = global::FTM.Shared.FileUtils.TempDirectory;
			// compute file name based on db filename
			string currFilePath = global::FTM.Shared.Utils.FindNextAvailableFileName(fi.DirectoryName, global::FTM.Shared.Utils.FileNameWithoutExtension(_db.FileName), ".gedz", "-");
			tempFilePath = Path.Combine(tempFilePath, Path.GetFileName(currFilePath));
		}

		/// <summary>
		/// Returns true only when InitExport succeeds and the progress dialog closes with OK, which
		/// ExportThread sets only after both export and upload succeed.
		/// </summary>
		private bool RunExport() {
			bool ret = false;
			bool includeAllPeople = true;

			// A subset is exported only when the selection is non-empty and smaller than the full
			// person list: 12 of 40 chosen is a subset, while 40 of 40 counts as everyone.
			if (radioSelected.Checked && _pfd != null && _pfd.FilterList != null && _pfd.FilterList.Count > 0) {
				if (_pfd.FilterList.Count != _pfd.PersonList.Count) {
					includeAllPeople = false;
				}
			}

                // The upload is always a zipped GEDZ that includes GUIDs. High-resolution images
                // are sent only for VeldaNiaPress.
                _exporter = new GedcomExportProvider();
				_exporter.ExportHighResolutionImages = (Destination.FENBERAPRESS == _destination);
                ((GedcomExportProvider)_exporter).IsGedzExport = true;
                ((GedcomExportProvider)_exporter).IncludeGUID = true;
                // Passed to InitExport below.
                _createZip = true;

                // Each call subscribes to a fresh provider, so handlers are not attached twice;
                // the events fire on the export thread.
                this._exporter.PreProcessingCompleted += new System.EventHandler<global::FTM.Shared.EventArgs<int>>(_exporter_PreProcessingCompleted);
                this._exporter.IncrementRecordsProcessed += new System.EventHandler(IncrementProgressDialog);
                this._exporter.RecordsProcessed += new System.EventHandler<global::FTM.Shared.EventArgs<int>>(SetProgressPos);
                this._exporter.RecordsToProcessUpdated += new System.EventHandler<global::FTM.Shared.EventArgs<int>>(SetProgressRange);
                this._exporter.IncrementedErrors += new System.EventHandler<global::FTM.Shared.EventArgs<int>>(IncErrors);
                this._exporter.IncrementedFamilies += new System.EventHandler<global::FTM.Shared.EventArgs<int>>(IncFamilies);
                this._exporter.IncrementedIndividuals += new System.EventHandler<global::FTM.Shared.EventArgs<int>>(IncInds);
                this._exporter.IncrementedMedia += new System.EventHandler<global::FTM.Shared.EventArgs<int>>(IncMedia);
                this._exporter.IncrementedOther += new System.EventHandler<global::FTM.Shared.EventArgs<int>>(IncMisc);
                this._exporter.IncrementedSources += new System.EventHandler<global::FTM.Shared.EventArgs<int>>(IncSources);
                this._exporter.SaveToFileStarted += new System.EventHandler<global::FTM.Shared.EventArgs<int>>(_exporter_ProcessingCompleteSaveStarted);
                this._exporter.ZipStarted += new EventHandler<global::FTM.Shared.EventArgs<int>>(_exporter_ZipStarted);
                this._exporter.ExportWorkFinished += new System.EventHandler<global::FTM.Shared.EventArgs<ImportSummaryInfo>>(_exporter_ExportWorkFinished);

				// If InitExport fails, no progress dialog is shown and the method returns false,
				// which btnOK_Click treats as a failed upload.
				if (_exporter.InitExport((DataManager)_db, tempFilePath, _createZip)) 
				{
				// only include people in list selection if a subset of the tree is
				// to be included.  If all people are being included, then pass null
				// so that the selection is not used as part of the export but will also
				// not throw exceptions as a legitimate selection list is provided
					if (!includeAllPeople) {
						// Each filter ID is mapped through People.Get to build the person list.
						_exporter.SelectedPeople = _pfd.FilterList.ToList<int>().ConvertAll<IPerson>(id => _db.People.Get(id));
					}
					else
					{
						_exporter.SelectedPeople = null;
					}

					// chkOnlySelectedItems is enabled only while radioSelected is checked, so this
					// option never applies to a whole-tree export.
					_exporter.IncludeOnlySelectedItems = chkOnlySelectedItems.Enabled && chkOnlySelectedItems.Checked;
					// The checkbox is phrased as privatizing, so checking it turns living people
					// off in the export.
					_exporter.IncludeLivingPeople = !chkPrivatizeLivingPeople.Checked;
					_exporter.IncludePrivateFacts = chkIncludePrivateFacts.Checked;
					_exporter.IncludePrivateNotes = chkIncludePrivateNotes.Checked;
					_exporter.IncludeMedia = (chkIncludeMediaFiles.Enabled && chkIncludeMediaFiles.Checked);
                    // Private media can only be included when media itself is included.
                    _exporter.IncludePrivateMedia = _exporter.IncludeMedia && (chkIncludePrivateMedia.Enabled && chkIncludePrivateMedia.Checked);
                    _exporter.IncludePublications = true;
                    _exporter.IncludeTasks = true;

                    // Must run after the exporter is configured, because it reads
                    // PerformsPreProcessing.
                    InitializeProgressDialog();

                    // Blocks until ExportThread's finally block sets the dialog's DialogResult;
                    // only OK counts as success.
                    ret = (progressDlg.ShowDialog(this.Parent) == DialogResult.OK);
                }

			return ret;
		}

        /// <summary>
        /// Ends the non-cancellable marquee analysis phase: switches to a determinate, cancellable
        /// bar whose range comes from e.Data, starting at 0.
        /// </summary>
        private void _exporter_PreProcessingCompleted(object sender, global::FTM.Shared.EventArgs<int> e)
        {
            if (progressDlg != null)
            {
                progressDlg.SetCancellable(true);
                progressDlg.SetProgressBarStyle(ProgressBarStyle.Blocks);
                progressDlg.SetText(null, ImportStrings.ImportPercentComplete);
                SetProgressRange(sender, e);
                progressDlg.StepTo(0);
            }
        }

        /// <summary>
        /// The save phase gets its own range and restarts the bar at 0.
        /// </summary>
        private void _exporter_ProcessingCompleteSaveStarted(object sender, global::FTM.Shared.EventArgs<int> e)
        {
            if (progressDlg != null)
            {
                progressDlg.PercentCompleteText = ImportStrings.SavePercentComplete;
                SetProgressRange(sender, e);
                progressDlg.StepTo(0);
            }
        }

        /// <summary>
        /// The zip phase likewise resets the range and the bar position.
        /// </summary>
        private void _exporter_ZipStarted(object sender, EventArgs<int> e)
        {
            if (progressDlg != null)
            {
                progressDlg.PercentCompleteText = ImportStrings.PackagingFilesProgress;
                SetProgressRange(sender, e);
                progressDlg.StepTo(0);
            }
        }

        /// <summary>
        /// Forces the update so that the final totals always appear, whatever the throttling.
        /// </summary>
        private void _exporter_ExportWorkFinished(object sender, EventArgs<ImportSummaryInfo> e)
        {
            if (DoUpdateProgress(true))
            {
                progressDlg.SetText("inds", e.Data.NumIndividuals.ToString());
                progressDlg.SetText("fams", e.Data.NumFamilies.ToString());
                progressDlg.SetText("media", e.Data.NumMedia.ToString());
                progressDlg.SetText("srcs", e.Data.NumSources.ToString());
                progressDlg.SetText("misc", e.Data.NumRecords.ToString());
            }
		}

		/// <summary>
		/// Each row string is "key|flags|label|value"; the key must match the item names passed to
		/// SetText, such as "inds" or "upld". The people count is only the initial range, since
		/// range events replace it later.
		/// </summary>
		protected void InitializeProgressDialog() {
			int totalRecordsToProcess = _db.People.Count;
			// set up progress dialog
            List<string> strlst = new List<string>();
            strlst.Add("file|p|" + ImportStrings.LabelFile + "|" + tempFilePath);
            strlst.Add("inds||" + ImportStrings.LabelIndividuals + "|0");
            strlst.Add("fams||" + ImportStrings.LabelFamilies + "|0");
            strlst.Add("srcs||" + ImportStrings.LabelSources + "|0");
            strlst.Add("media||" + ImportStrings.LabelMedia + "|0");
            strlst.Add("misc||" + ImportStrings.LabelOther + "|0");
            strlst.Add("errs||" + ImportStrings.LabelErrors + "|0");
            strlst.Add("upld||" + ImportStrings.LabelProgress + "|0");
            strlst.Add("comp|%c+||" + ImportStrings.ImportPercentComplete);
            // Marked as background so it does not keep the process alive on exit.
            System.Threading.Thread exportThread = new System.Threading.Thread(ExportThread);
            exportThread.IsBackground = true;
            progressDlg = new ProgressDialog(_destination == Destination.FENBERAPRESS ? GlobalStrings.UploadToVeldaNiaPress : GlobalStrings.UploadToFenbera,
                false,
                totalRecordsToProcess,
                exportThread,
                strlst.ToArray());
			
			progressDlg.StartPosition = FormStartPosition.CenterParent;
			// A cancel in the progress dialog reaches the exporter and uploader through
			// CancelExport.
			progressDlg.Canceled += new System.EventHandler(CancelExport);
			
			// When the exporter analyses first, the bar starts as a non-cancellable marquee until
			// PreProcessingCompleted switches it.
			if (_exporter.PerformsPreProcessing) {
				progressDlg.SetCancellable(false);
				progressDlg.SetProgressBarStyle(ProgressBarStyle.Marquee);
				progressDlg.SetText(null, ImportStrings.AnalyzingFileProgress);
			}
        }

        /// <summary>
        /// success stays false if the export or upload fails or the thread is aborted or
        /// interrupted. The finally block always sets DialogResult, which closes the modal progress
        /// dialog. Other exceptions still pass through finally, so the dialog closes with Abort.
        /// </summary>
        private void ExportThread()
        {
            bool success = false;
            try
            {
                _stopwatch = new System.Diagnostics.Stopwatch();
                _stopwatch.Start();
                success = _exporter.RunExport();
                if (success)
                {
                    success = UploadFile();
                }
                _stopwatch.Stop();
            }
            catch (ThreadAbortException)
            {
            }
            catch (ThreadInterruptedException)
            {
            }
            finally
            {
                progressDlg.DialogResult = success ? DialogResult.OK : DialogResult.Abort;
            }
		}
		
		/// <summary>
		/// Returns false without uploading if a cancel is pending. Otherwise it reuses the bar as a
		/// 0–100 byte percentage, and the result comes from GetAuthorization.
		/// </summary>
		private bool UploadFile() {
			bool ret = false;			
			
			if (!IsCancelling) {
				progressDlg.PercentCompleteText = GlobalStrings.UploadingFileComplete;
				// reset for second phase
				progressDlg.SetRange(0, 100);
				progressDlg.StepTo(0);
                _uploader = new FileTransferUpload();

                _uploader.LocalFilePath = tempFilePath;
				_uploader.TotalBytesTransfered += new System.EventHandler(_uploader_TotalBytesTransfered);

				_uploader.MimeType = "application/zip";
                ret = _uploader.GetAuthorization(_destination, _workItem.Services.Get<ITransferService>(true));
                // Puts the bar at 100 whether or not the upload succeeded.
                progressDlg.StepTo(100);
			}
			return ret;
		}
		
		/// <summary>
		/// Uses decimal arithmetic so the ratio is not truncated to 0 by integer division:
		/// 5,000,000 bytes sent of 20,000,000 gives 25.
		/// </summary>
		private void _uploader_TotalBytesTransfered(object sender, System.EventArgs e) {
			long fileLength = new FileInfo(tempFilePath).Length;
			int pct = (int)(new decimal(_uploader.Offset) / new decimal(fileLength) * new decimal(100));
			progressDlg.SetPosition(pct);
			progressDlg.SetText("upld", string.Format(GlobalStrings.OfTransferred, FileUploader.CalcFileSize(_uploader.Offset), FileUploader.CalcFileSize(fileLength)));
		}

		/// <summary>
		/// The uploader exists only after the export finishes, so only a non-null one is flagged.
		/// </summary>
		private void CancelExport(object sender, System.EventArgs e) {
			_exporter.IsCancelling = true;
			if (_uploader != null) {
				_uploader.IsCancelling = true;				
			}
		}
		
		/// <summary>
		/// Limits text updates to the first item, multiples of updateDivisor, or every item when
		/// the divisor is 0. With a range of 1,000 the divisor is 10, so updates occur at items 1,
		/// 10, 20 and so on. Forced calls bypass this.
		/// </summary>
		private bool DoUpdateProgress(bool forceUpdate) {
			return (progressDlg != null && (forceUpdate || _exporter.NumItems == 1 || updateDivisor == 0 || _exporter.NumItems % updateDivisor == 0));
		}
		/// <summary>
		/// The overloads all pass through DoUpdateProgress and differ only in how the value is
		/// formatted.
		/// </summary>
		private void SetText(string item, string text, bool forceUpdate) {
			if (DoUpdateProgress(forceUpdate)) {
				progressDlg.SetText(item, text);
			}
		}
		private void SetText(string item, string text) {
			if (DoUpdateProgress(false)) {
				progressDlg.SetText(item, text);
			}
		}
		private void SetText(string item, int count) {
			if (DoUpdateProgress(false)) {
				progressDlg.SetText(item, count.ToString());
			}
		}

		/// <summary>
		/// Formats two counts as "3 / 10".
		/// </summary>
		private void SetText(string item, int count1, int count2) {
			if (DoUpdateProgress(false)) {
				progressDlg.SetText(item, count1.ToString() + " / " + count2.ToString());
			}
		}

		
		/// <summary>
		/// Jumps the bar to the absolute position reported by the exporter.
		/// </summary>
		private void SetProgressPos(object sender, EventArgs<int> args) {
			if (progressDlg != null) {
				progressDlg.StepTo(args.Data);
			}
		}
		/// <summary>
		/// Advances the bar one step and copies a dialog-side cancel into the exporter, so the
		/// export stops even between Canceled events.
		/// </summary>
		private void IncrementProgressDialog(object sender, System.EventArgs e) {
			if (progressDlg != null) {
				progressDlg.PerformStep();

				if (IsCancelling) {
					_exporter.IsCancelling = true;
				}
			}
		}
		/// <summary>
		/// A range of 5,000 gives updateDivisor 50, so counters refresh about every one percent.
		/// </summary>
		private void SetProgressRange(object sender, EventArgs<int> args) {
			if (progressDlg != null) {
				progressDlg.SetRange(0, args.Data);
				updateDivisor = args.Data / 100;
			}
		}
		private void ProgressSetStep(int val) {
			if (progressDlg != null) {
				progressDlg.SetPosition(val);
			}
		}
		/// <summary>
		/// Each counter handler writes the exporter's running count into the matching progress row.
		/// </summary>
		private void IncErrors(object sender, EventArgs<int> args) {
			SetText("errs", args.Data);
		}
		private void IncMisc(object sender, EventArgs<int> args) {
			SetText("misc", args.Data);
		}
		private void IncInds(object sender, EventArgs<int> args) {
			SetText("inds", args.Data);
		}
		private void IncFamilies(object sender, EventArgs<int> args) {
			SetText("fams", args.Data);
		}
		private void IncSources(object sender, EventArgs<int> args) {
			SetText("srcs", args.Data);
		}
		private void IncMedia(object sender, EventArgs<int> args) {
			SetText("media", args.Data);
		}
		
		/// <summary>
		/// Repositories, notes, submissions and submitters all share the "misc" row.
		/// </summary>
		private void IncRepositories(object sender, EventArgs<int> args) {
			SetText("misc", args.Data);
		}
		private void IncNotes(object sender, EventArgs<int> args) {
			SetText("misc", args.Data);
		}
		private void IncSubmissions(object sender, EventArgs<int> args) {
			SetText("misc", args.Data);
		}
		private void IncSubmitters(object sender, EventArgs<int> args) {
			SetText("misc", args.Data);
		}
		
		
		/// <summary>
		/// With radioSelected checked, shows the people filter and reflects the result in
		/// listSelected.
		/// </summary>
		private void OpenSelectPeople() {
			if (radioSelected.Checked) {
				DialogResult dr;
				if (_pfd == null) {
					_pfd = this._workItem.Items.AddNew<global::FTM.UI.Common.PeopleFilterDialog>();
					_pfd.DataManager = _db;
					this.Cursor = Cursors.WaitCursor;
					// The formatter-based order is used whenever any AKA, title or married-name
					// option is on; otherwise people sort by family name, with given name as the
					// second key.
					FtmPersonSortOrder sortBy = (global::FTM.Shared.Settings.Default.NameOptionsUseAKA || global::FTM.Shared.Settings.Default.NameOptionsUseTitle || global::FTM.Shared.Settings.Default.NameOptionsUseMarriedName)
								? FtmPersonSortOrder.PersonNameFormatterFunction
								: FtmPersonSortOrder.FamilyName;
					FtmPersonManager mgr = (FtmPersonManager)_db.People;
					var task = mgr.GetSortedBySortOrder(sortBy, FtmPersonSortOrder.GivenName, TaldaTor.Shared.PersonFormatInfo.Default);
					var taskp = mgr.GetSortedBySortOrder(sortBy, FtmPersonSortOrder.GivenName, TaldaTor.Shared.PersonFormatInfo.Default);
					_pfd.SetPersonListTask(task, taskp);
					this.Cursor = Cursors.Default;
				}
				dr = _pfd.ShowDialog(this);
				// An empty selection reverts to radioAll; the displayed list is cleared only when
				// the dialog closed with OK.
				if (_pfd.FilterList == null || _pfd.FilterList.Count <= 0) {
					radioAll.Checked = true;
					if (dr == DialogResult.OK) {
						listSelected.Items.Clear();
					}
				} else {
					listSelected.Items.Clear();
					// IDs that no longer resolve to a person add null entries.
					listSelected.Items.AddRange(_pfd.FilterList.ToList<int>().ConvertAll<string>(persID => {
						IPerson p = _db.People.Get(persID);
						if (p != null) {
							return p.Name.ToString();
						}
						return null;
					}).ToArray());
				}
			} else {
				_pfd.FilterList = ((global::FTM.Data.NextDB.IDbManagersProvider)((DataManager)_db).NextDB).DbPlaceManager.GetAllIDs().ToList();
			}
		}

		private void SetOptionsEnabledState() {
		}
		
		/// <summary>
		/// On failure, the exporter's output is cleaned up before the message; the dialog closes on
		/// both paths.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e) {
			if (!RunExport()) {
				if (_exporter != null) {
					_exporter.Cleanup(false);
				}
				
				MessageBox.Show(GlobalStrings.UploadWasCancelledOrAnErrorDuringFileUpload, GlobalStrings.UploadToVeldaNia);
				this.Close();
			}
			else
			{
				this.Close();
			}
		}

		private void buttonHelp_Click(object sender, System.EventArgs e) {
            global::FTM.Shared.HelpUtility.ShowHelp(this.helpProvider.HelpNamespace, this.helpProvider.GetHelpNavigator(this), this.helpProvider.GetHelpKeyword(this));
		}

		/// <summary>
		/// Also fires when radioAll gets checked, since radioSelected then unchecks. Because
		/// OpenSelectPeople can check radioAll, this handler may re-enter and disable the selection
		/// controls again.
		/// </summary>
		private void radioSelected_CheckedChanged(object sender, System.EventArgs e) {
			btnSelect.Enabled			= this.radioSelected.Checked;
			listSelected.Enabled		= this.radioSelected.Checked;
			chkOnlySelectedItems.Enabled = this.radioSelected.Checked;
			if (radioSelected.Checked) {
				// if nothing has been selected, show person selection dialog automatically
				if (_pfd == null || _pfd.FilterList == null || _pfd.FilterList.Count == 0) {
					this.OpenSelectPeople();
				}
			}
			SetOptionsEnabledState();
		}
		private void btnSelect_Click(object sender, System.EventArgs e) {
			this.OpenSelectPeople();
		}
		/// <summary>
		/// Turning media off disables and clears private media, matching the IncludePrivateMedia
		/// rule in RunExport.
		/// </summary>
		private void chkIncludeMediaFiles_CheckedChanged(object sender, System.EventArgs e) {
			chkIncludePrivateMedia.Enabled = chkIncludeMediaFiles.Checked;
			if (!chkIncludePrivateMedia.Enabled) {
				chkIncludePrivateMedia.Checked = false;
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// Only a managed dispose releases the components container.
			if( disposing ) {
				if(components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportToVeldaniaDialog));
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnSelect = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.listSelected = new System.Windows.Forms.ListBox();
			this.radioSelected = new System.Windows.Forms.RadioButton();
			this.radioAll = new System.Windows.Forms.RadioButton();
			this.label3 = new System.Windows.Forms.Label();
			this.chkIncludePrivateFacts = new System.Windows.Forms.CheckBox();
			this.chkIncludePrivateNotes = new System.Windows.Forms.CheckBox();
			this.chkIncludeMediaFiles = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.chkPrivatizeLivingPeople = new System.Windows.Forms.CheckBox();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.chkIncludePrivateMedia = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.chkOnlySelectedItems = new System.Windows.Forms.CheckBox();
			this.groupBox1.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.btnSelect);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.listSelected);
			this.groupBox1.Controls.Add(this.radioSelected);
			this.groupBox1.Controls.Add(this.radioAll);
			this.helpProvider.SetHelpKeyword(this.groupBox1, resources.GetString("groupBox1.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.groupBox1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("groupBox1.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.groupBox1, resources.GetString("groupBox1.HelpString"));
			this.groupBox1.Name = "groupBox1";
			this.helpProvider.SetShowHelp(this.groupBox1, ((bool)(resources.GetObject("groupBox1.ShowHelp"))));
			this.groupBox1.TabStop = false;
			// 
			// btnSelect
			// 
			resources.ApplyResources(this.btnSelect, "btnSelect");
			this.helpProvider.SetHelpKeyword(this.btnSelect, resources.GetString("btnSelect.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnSelect, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnSelect.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnSelect, resources.GetString("btnSelect.HelpString"));
			this.btnSelect.Name = "btnSelect";
			this.helpProvider.SetShowHelp(this.btnSelect, ((bool)(resources.GetObject("btnSelect.ShowHelp"))));
			this.btnSelect.UseVisualStyleBackColor = true;
			this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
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
			// listSelected
			// 
			resources.ApplyResources(this.listSelected, "listSelected");
			this.listSelected.FormattingEnabled = true;
			this.helpProvider.SetHelpKeyword(this.listSelected, resources.GetString("listSelected.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.listSelected, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listSelected.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.listSelected, resources.GetString("listSelected.HelpString"));
			this.listSelected.Name = "listSelected";
			this.helpProvider.SetShowHelp(this.listSelected, ((bool)(resources.GetObject("listSelected.ShowHelp"))));
			// 
			// radioSelected
			// 
			resources.ApplyResources(this.radioSelected, "radioSelected");
			this.helpProvider.SetHelpKeyword(this.radioSelected, resources.GetString("radioSelected.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.radioSelected, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioSelected.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.radioSelected, resources.GetString("radioSelected.HelpString"));
			this.radioSelected.Name = "radioSelected";
			this.helpProvider.SetShowHelp(this.radioSelected, ((bool)(resources.GetObject("radioSelected.ShowHelp"))));
			this.radioSelected.TabStop = true;
			this.radioSelected.UseVisualStyleBackColor = true;
			this.radioSelected.CheckedChanged += new System.EventHandler(this.radioSelected_CheckedChanged);
			// 
			// radioAll
			// 
			resources.ApplyResources(this.radioAll, "radioAll");
			this.radioAll.Checked = true;
			this.helpProvider.SetHelpKeyword(this.radioAll, resources.GetString("radioAll.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.radioAll, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioAll.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.radioAll, resources.GetString("radioAll.HelpString"));
			this.radioAll.Name = "radioAll";
			this.helpProvider.SetShowHelp(this.radioAll, ((bool)(resources.GetObject("radioAll.ShowHelp"))));
			this.radioAll.TabStop = true;
			this.radioAll.UseVisualStyleBackColor = true;
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.flowLayoutPanel1.SetFlowBreak(this.label3, true);
			this.helpProvider.SetHelpKeyword(this.label3, resources.GetString("label3.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.label3, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label3.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.label3, resources.GetString("label3.HelpString"));
			this.label3.Name = "label3";
			this.helpProvider.SetShowHelp(this.label3, ((bool)(resources.GetObject("label3.ShowHelp"))));
			// 
			// chkIncludePrivateFacts
			// 
			resources.ApplyResources(this.chkIncludePrivateFacts, "chkIncludePrivateFacts");
			this.chkIncludePrivateFacts.Checked = true;
			this.chkIncludePrivateFacts.CheckState = System.Windows.Forms.CheckState.Checked;
			this.flowLayoutPanel1.SetFlowBreak(this.chkIncludePrivateFacts, true);
			this.helpProvider.SetHelpKeyword(this.chkIncludePrivateFacts, resources.GetString("chkIncludePrivateFacts.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.chkIncludePrivateFacts, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("chkIncludePrivateFacts.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.chkIncludePrivateFacts, resources.GetString("chkIncludePrivateFacts.HelpString"));
			this.chkIncludePrivateFacts.Name = "chkIncludePrivateFacts";
			this.helpProvider.SetShowHelp(this.chkIncludePrivateFacts, ((bool)(resources.GetObject("chkIncludePrivateFacts.ShowHelp"))));
			this.chkIncludePrivateFacts.UseVisualStyleBackColor = true;
			// 
			// chkIncludePrivateNotes
			// 
			resources.ApplyResources(this.chkIncludePrivateNotes, "chkIncludePrivateNotes");
			this.chkIncludePrivateNotes.Checked = true;
			this.chkIncludePrivateNotes.CheckState = System.Windows.Forms.CheckState.Checked;
			this.flowLayoutPanel1.SetFlowBreak(this.chkIncludePrivateNotes, true);
			this.helpProvider.SetHelpKeyword(this.chkIncludePrivateNotes, resources.GetString("chkIncludePrivateNotes.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.chkIncludePrivateNotes, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("chkIncludePrivateNotes.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.chkIncludePrivateNotes, resources.GetString("chkIncludePrivateNotes.HelpString"));
			this.chkIncludePrivateNotes.Name = "chkIncludePrivateNotes";
			this.helpProvider.SetShowHelp(this.chkIncludePrivateNotes, ((bool)(resources.GetObject("chkIncludePrivateNotes.ShowHelp"))));
			this.chkIncludePrivateNotes.UseVisualStyleBackColor = true;
			// 
			// chkIncludeMediaFiles
			// 
			resources.ApplyResources(this.chkIncludeMediaFiles, "chkIncludeMediaFiles");
			this.chkIncludeMediaFiles.Checked = true;
			this.chkIncludeMediaFiles.CheckState = System.Windows.Forms.CheckState.Checked;
			this.flowLayoutPanel1.SetFlowBreak(this.chkIncludeMediaFiles, true);
			this.helpProvider.SetHelpKeyword(this.chkIncludeMediaFiles, resources.GetString("chkIncludeMediaFiles.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.chkIncludeMediaFiles, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("chkIncludeMediaFiles.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.chkIncludeMediaFiles, resources.GetString("chkIncludeMediaFiles.HelpString"));
			this.chkIncludeMediaFiles.Name = "chkIncludeMediaFiles";
			this.helpProvider.SetShowHelp(this.chkIncludeMediaFiles, ((bool)(resources.GetObject("chkIncludeMediaFiles.ShowHelp"))));
			this.chkIncludeMediaFiles.UseVisualStyleBackColor = true;
			this.chkIncludeMediaFiles.CheckedChanged += new System.EventHandler(this.chkIncludeMediaFiles_CheckedChanged);
			// 
			// btnOK
			// 
			resources.ApplyResources(this.btnOK, "btnOK");
			this.helpProvider.SetHelpKeyword(this.btnOK, resources.GetString("btnOK.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnOK, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnOK.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnOK, resources.GetString("btnOK.HelpString"));
			this.btnOK.Name = "btnOK";
			this.helpProvider.SetShowHelp(this.btnOK, ((bool)(resources.GetObject("btnOK.ShowHelp"))));
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.helpProvider.SetHelpKeyword(this.btnCancel, resources.GetString("btnCancel.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.btnCancel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnCancel.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.btnCancel, resources.GetString("btnCancel.HelpString"));
			this.btnCancel.Name = "btnCancel";
			this.helpProvider.SetShowHelp(this.btnCancel, ((bool)(resources.GetObject("btnCancel.ShowHelp"))));
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// chkPrivatizeLivingPeople
			// 
			resources.ApplyResources(this.chkPrivatizeLivingPeople, "chkPrivatizeLivingPeople");
			this.flowLayoutPanel1.SetFlowBreak(this.chkPrivatizeLivingPeople, true);
			this.helpProvider.SetHelpKeyword(this.chkPrivatizeLivingPeople, resources.GetString("chkPrivatizeLivingPeople.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.chkPrivatizeLivingPeople, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("chkPrivatizeLivingPeople.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.chkPrivatizeLivingPeople, resources.GetString("chkPrivatizeLivingPeople.HelpString"));
			this.chkPrivatizeLivingPeople.Name = "chkPrivatizeLivingPeople";
			this.helpProvider.SetShowHelp(this.chkPrivatizeLivingPeople, ((bool)(resources.GetObject("chkPrivatizeLivingPeople.ShowHelp"))));
			this.chkPrivatizeLivingPeople.UseVisualStyleBackColor = true;
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.helpProvider.SetHelpKeyword(this.buttonHelp, resources.GetString("buttonHelp.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.buttonHelp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonHelp.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.buttonHelp, resources.GetString("buttonHelp.HelpString"));
			this.buttonHelp.Name = "buttonHelp";
			this.helpProvider.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// helpProvider
			// 
			resources.ApplyResources(this.helpProvider, "helpProvider");
			// 
			// flowLayoutPanel1
			// 
			resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
			this.flowLayoutPanel1.Controls.Add(this.label3);
			this.flowLayoutPanel1.Controls.Add(this.chkPrivatizeLivingPeople);
			this.flowLayoutPanel1.Controls.Add(this.chkIncludePrivateFacts);
			this.flowLayoutPanel1.Controls.Add(this.chkIncludePrivateNotes);
			this.flowLayoutPanel1.Controls.Add(this.chkIncludeMediaFiles);
			this.flowLayoutPanel1.Controls.Add(this.chkIncludePrivateMedia);
			this.flowLayoutPanel1.Controls.Add(this.label1);
			this.flowLayoutPanel1.Controls.Add(this.chkOnlySelectedItems);
			this.helpProvider.SetHelpKeyword(this.flowLayoutPanel1, resources.GetString("flowLayoutPanel1.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.flowLayoutPanel1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("flowLayoutPanel1.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.flowLayoutPanel1, resources.GetString("flowLayoutPanel1.HelpString"));
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.helpProvider.SetShowHelp(this.flowLayoutPanel1, ((bool)(resources.GetObject("flowLayoutPanel1.ShowHelp"))));
			// 
			// chkIncludePrivateMedia
			// 
			resources.ApplyResources(this.chkIncludePrivateMedia, "chkIncludePrivateMedia");
			this.chkIncludePrivateMedia.Checked = true;
			this.chkIncludePrivateMedia.CheckState = System.Windows.Forms.CheckState.Checked;
			this.flowLayoutPanel1.SetFlowBreak(this.chkIncludePrivateMedia, true);
			this.helpProvider.SetHelpKeyword(this.chkIncludePrivateMedia, resources.GetString("chkIncludePrivateMedia.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.chkIncludePrivateMedia, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("chkIncludePrivateMedia.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.chkIncludePrivateMedia, resources.GetString("chkIncludePrivateMedia.HelpString"));
			this.chkIncludePrivateMedia.Name = "chkIncludePrivateMedia";
			this.helpProvider.SetShowHelp(this.chkIncludePrivateMedia, ((bool)(resources.GetObject("chkIncludePrivateMedia.ShowHelp"))));
			this.chkIncludePrivateMedia.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.flowLayoutPanel1.SetFlowBreak(this.label1, true);
			this.helpProvider.SetHelpKeyword(this.label1, resources.GetString("label1.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.label1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label1.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.label1, resources.GetString("label1.HelpString"));
			this.label1.Name = "label1";
			this.helpProvider.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
			// 
			// chkOnlySelectedItems
			// 
			resources.ApplyResources(this.chkOnlySelectedItems, "chkOnlySelectedItems");
			this.chkOnlySelectedItems.Checked = true;
			this.chkOnlySelectedItems.CheckState = System.Windows.Forms.CheckState.Checked;
			this.flowLayoutPanel1.SetFlowBreak(this.chkOnlySelectedItems, true);
			this.helpProvider.SetHelpKeyword(this.chkOnlySelectedItems, resources.GetString("chkOnlySelectedItems.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this.chkOnlySelectedItems, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("chkOnlySelectedItems.HelpNavigator"))));
			this.helpProvider.SetHelpString(this.chkOnlySelectedItems, resources.GetString("chkOnlySelectedItems.HelpString"));
			this.chkOnlySelectedItems.Name = "chkOnlySelectedItems";
			this.helpProvider.SetShowHelp(this.chkOnlySelectedItems, ((bool)(resources.GetObject("chkOnlySelectedItems.ShowHelp"))));
			this.chkOnlySelectedItems.UseVisualStyleBackColor = true;
			// 
			// ExportToVeldaniaDialog
			// 
			this.AcceptButton = this.btnOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.flowLayoutPanel1);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportToVeldaniaDialog";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowInTaskbar = false;
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
