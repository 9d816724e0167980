/*
 * Backs up the open project into a zip file. Run saves an open database and closes it for the
 * duration; when media is included it keeps a .bkup copy of the project file, consolidates media
 * into the live file, and copies the original back after zipping. It then writes a backup.ini
 * describing the project and chosen options, and fills fields that ZipFiles and AddFile read on a
 * background thread behind a progress dialog. Cancel, completion and zipping status pass between
 * the dialog, that thread and Run through shared flags. A read-only CD target is zipped to the
 * temp folder and then burned.
 */
using FTM.Data;
using FTM.Data.NextDB;
using FTM.Shared.Services;
using FTM.Shared;
using static FTM.Shared.Utils;
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using FTM.Shared.Properties;
using ICSharpCode.SharpZipLib.Zip;
using System.Threading;
using System.Threading.Tasks;
using FTM.Sync.Shared;
using FTM.Sync.Manager;
using FTM.UI.Common;
using FTM.Data.DB;
using TaldaTor.Shared;
using FTM.Research;
using XPBurn;

namespace FTM.UI.PlanModule
{
	/// <summary>
	/// Holds per-run state in fields, and _zipFilePosition and _progressLastPercent are never
	/// reset, so each Run call needs a fresh instance.
	/// </summary>
	public class BackupFileWorker
	{
		#region Constructor

		public BackupFileWorker()
		{
		}

		#endregion Constructor

		#region Public methods

		/// <summary>
		/// Execute the backup with a progress record bar.
		/// </summary>
		/// <returns>Boolean true on success and false otherwise.</returns>
		public bool Run(FTM.Data.DataManager dataManagerFull, ISyncService syncService, string backupDirectory, string backupFileName, bool includeMedia, bool includeSync, bool includeHistoricalFacts, bool includeWebFavorites)
		{
			// Without the database there is nothing to back up, so the run fails at once.
			var dbNext = dataManagerFull.NextDB;
			if (dbNext == null)
			{
				return false;
			}

			InstrumentationTracer.TraceEvent(TraceEventType.Information, 0, "App.Backup", null);

			// Sync state is fetched only when requested, and any failure leaves it null; a null
			// state later means ZipFiles strips sync tables from the backup.
			FtmSyncState currentSyncState = null;
			try
			{
				if (includeSync)
				{
					currentSyncState = syncService != null ? syncService.GetCurrentState(false) : null;
				}
			}
			catch { currentSyncState = null; }

			// Remembered so the connection is closed here, and reopened at the end, only if it was
			// open at the start.
			_dbWasOpened = dbNext.IsOpen;
			_includeMedia = includeMedia;

			List<string> movedFileNames = null;
			string savedFileName = null;

			string dbFileName = dbNext.FileName;
			string mediaDirectory = dbNext.MediaDirectory;
			// Ensures a trailing separator, so a media folder path ending in "Media" gets a
			// backslash appended on Windows.
			string mediaDirectoryChar = mediaDirectory.Substring(mediaDirectory.Length - 1);
			if (! mediaDirectoryChar.Equals(System.IO.Path.DirectorySeparatorChar.ToString()))
			{
				mediaDirectory += System.IO.Path.DirectorySeparatorChar;
			}

			bool fromRemovableMedia = false;
			// A leading backslash, as in a UNC share path, marks a network target; the free-space
			// check is skipped for it below.
			bool toNetworkDrive = backupDirectory.Substring( 0, 1 ) == "\\";

			// Keeps the directory as the user gave it. backupDirectory may be redirected to the
			// temp folder, but messages and the CD path use this value.
			string backupDirectoryPassed = backupDirectory;
			// Short paths such as "D:\" (three characters) are taken as drive roots and checked
			// for a CD-ROM drive.
			if (backupDirectory.Length < 4)
			{
				DriveInfo di = new DriveInfo(backupDirectory);

				fromRemovableMedia = di.DriveType.Equals(DriveType.CDRom);

				if (fromRemovableMedia)
				{
					// A test file tells a writable disc from a read-only one. If writing fails,
					// the zip goes to the temp folder and is burned to CD afterwards.
					try
					{
						// Maybe we can actually write on the CD.
						System.IO.File.CreateText(backupDirectory + @"\temp.txt").Close();
						System.IO.File.Delete(backupDirectory + @"\temp.txt");
						fromRemovableMedia = false;
					}
					catch
					{
						backupDirectory = System.IO.Path.GetTempPath();
					}
				}
			}

			// The attributes are saved so the project file can be reset to them after it is set to
			// Normal for copying and consolidation.
			FileAttributes savedAttributes = System.IO.File.GetAttributes(dbFileName);
			if (_dbWasOpened)
			{
				// Pending changes are written before the file is copied or zipped.
				dbNext.SaveAllChanges();

				#region ProgressDialog refresh People
				var progressFields = new TaskProgressViewModel();
				var model = (FtmPersonManager)dataManagerFull.People;
				var cancellationTokenSource = new System.Threading.CancellationTokenSource();


				// The task body only checks the token; a cancelled token makes Wait throw
				// AggregateException, which ends the run with false.
				progressFields.Task = new Task(() =>
				{
					cancellationTokenSource.Token.ThrowIfCancellationRequested();
				}, cancellationTokenSource.Token);

				using (var progressDialog = new TaskProgressDialog(progressFields))
				{
					try
					{
						// Cancel returns before the connection is closed, so nothing needs
						// reopening.
						if (DialogResult.Cancel == progressDialog.ShowDialog())
						{
							cancellationTokenSource.Cancel();
							return false;
						}
						progressFields.Task.Wait();
					}
					catch (AggregateException)
					{
						return false;
					}
				}
				#endregion

				// The connection stays closed while the file is copied and zipped, and is reopened
				// at the end of Run.
				dbNext.Storage.TemporaryCloseConnection();
			}

			if (_includeMedia)
			{
				// Picks an unused name for the aside copy: Tree.ftm.bkup, then Tree.ftm.bkup1,
				// then Tree.ftm.bkup2, and so on.
				savedFileName = dbFileName + ".bkup";
				string n = "";
				int ii = 0;
				while (System.IO.File.Exists(savedFileName + n))
				{
					n = (++ii).ToString();
				}
				savedFileName += n;
				IMediaConsolidator consolidator = null;
				try
				{
					// The original is copied aside before consolidation changes the live file, and
					// the copy is put back after zipping.
					System.IO.File.SetAttributes(dbFileName, FileAttributes.Normal);
					System.IO.File.Copy(dbFileName, savedFileName);

					consolidator = dbNext.CreateMediaConsolidator();
					consolidator.ConsolidateMedia(dbFileName);

					movedFileNames = consolidator.MovedFileNames;
				}
				catch (System.IO.IOException)
				{
					// Both failure paths undo the copy and consolidation and reopen storage. The
					// IOException case shows the removable-media message; other errors show the
					// target path.
					MessageBox.Show(GlobalStrings.BackupRemovableMediaError,
						GlobalStrings.Backup,
						MessageBoxButtons.OK,
						MessageBoxIcon.Stop);

					RestoreSavedProject(savedFileName, dbFileName, savedAttributes, consolidator);

					if (_dbWasOpened)
					{
						dbNext.Storage.Open();
					}

					return false;
				}
				catch (Exception)
				{
					MessageBox.Show(
						GlobalStrings.FailedToBackup + backupDirectoryPassed +
						backupFileName,
						GlobalStrings.Backup,
						MessageBoxButtons.OK,
						MessageBoxIcon.Stop);

					RestoreSavedProject(savedFileName, dbFileName, savedAttributes, consolidator);

					if (_dbWasOpened)
					{
						dbNext.Storage.Open();
					}

					return false;
				}
			}

			// Applies the same trailing-separator rule to the backup directory, which may have
			// been redirected to the temp folder.
			string backupDirectoryChar = backupDirectory.Substring(backupDirectory.Length - 1, 1);
			if (!backupDirectoryChar.Equals(System.IO.Path.DirectorySeparatorChar.ToString()))
			{
				backupDirectory += System.IO.Path.DirectorySeparatorChar;
			}

			string destinationFileName = backupDirectory + backupFileName;

			// An existing target is deleted. If deletion fails, a numbered name is tried instead
			// (Backup.zip, then 1-Backup.zip, 2-Backup.zip) until a name is free or deletable.
			int iii = 0;
			while (System.IO.File.Exists(destinationFileName))
			{
				try
				{
					System.IO.File.Delete(destinationFileName);
				}
				catch (Exception)
				{
					destinationFileName = backupDirectory + (++iii) + "-" + backupFileName;
				}
			}
			_destFileName = destinationFileName;

			_fileName = dbFileName;
			_mediaDirectory = mediaDirectory;
			// The estimate is the project file size plus, with media, every byte under the media
			// folder; for example, a 20 MB file and 180 MB of media give 200 MB. It drives both
			// the space check and the percent shown by AddFile.
			_estimatedSize = (ulong)((_includeMedia ? (long)CountFileBytesRecursively(_mediaDirectory) : 0) + new FileInfo(_fileName).Length);
			bool success = true;
			// Free space is checked only for local, writable targets, and any error from the check
			// also stops the backup.
			if (!fromRemovableMedia && ! toNetworkDrive )
			{
				try
				{
					ulong availableSpace = Utils.AvailableDiskSpace(_destFileName);
					if (_estimatedSize >= availableSpace)
					{
						success = false;
						MessageBox.Show(GlobalStrings.NotEnoughSpace, GlobalStrings.ProductName,
							MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					}
				}
				catch (Exception)
				{
					success = false;
				}
			}
			if (success)
			{
				// The media folder must exist because backup.ini and the historical facts copy are
				// written into it.
				if (! Directory.Exists(_mediaDirectory))
				{
					Directory.CreateDirectory(_mediaDirectory);
				}

				// The ini records the project and media locations plus each included option, and
				// is zipped alongside the project.
				BackupIniProperties iniFile = new BackupIniProperties();
				iniFile.ProcessMainSection(_fileName, _mediaDirectory);

				if (_includeMedia)
				{
					iniFile.ProcessMediaOption();
				}

				// Historical facts count only if the shared facts file exists. It is copied into
				// the media folder, zipped from there, and deleted afterwards.
				_includeHistoricalFacts = includeHistoricalFacts && System.IO.File.Exists(FactServiceAgent._historicalFactsPath);
				if (_includeHistoricalFacts)
				{
					_historicalFactsPath = System.IO.Path.Combine(_mediaDirectory, System.IO.Path.GetFileName(FactServiceAgent._historicalFactsPath));
					System.IO.File.Copy(FactServiceAgent._historicalFactsPath, _historicalFactsPath, true);
					iniFile.ProcessHistoricalFactsOption(_historicalFactsPath);
				}

				// Favorites are passed to the ini as name and URL pairs; a null or empty list adds
				// nothing.
				if (includeWebFavorites)
				{
					List<FavoriteSite> favorites = FTM.Research.Properties.Settings.Default.GetPersonalFavoriteSites();
					if (favorites != null && favorites.Count > 0)
					{
						int len = favorites.Count;
						var list = new List<KeyValuePair<string, string>>(favorites.Count);
						for (int i = 0; i < len; i++)
						{
							FavoriteSite site = favorites[i];
							list.Add(new KeyValuePair<string, string>(site.Name, site.URL));
						}
						iniFile.ProcessWebFavoritesOption(list);
					}
				}

				// Sync data is kept only for a state with a non-empty FtmId and a positive TreeId;
				// otherwise _includeSync stays false. A failure while writing the sync section is
				// ignored.
				if ((currentSyncState?.FtmId ?? Guid.Empty) != Guid.Empty)
				{
					if ((currentSyncState?.TreeId ?? 0L) > 0L)
					{
						_includeSync = true;
						try
						{
							iniFile.ProcessSyncOption(currentSyncState, "");
						}
						catch
						{
						}
					}
				}

				// Any old backup.ini is removed first, and if it can't be, the backup is
				// abandoned.
				_backupIniPath = System.IO.Path.Combine(_mediaDirectory, @"backup.ini");
				if (System.IO.File.Exists(_backupIniPath))
				{
					try
					{
						System.IO.File.Delete(_backupIniPath);
					}
					catch (Exception)
					{
						success = false;
					}
				}

				if (success)
				{
					iniFile.Save(_backupIniPath);
				}
			}

			// DoBackup runs only if preparation succeeded, and it blocks until the progress dialog
			// closes.
			bool backupSucceeded = success && DoBackup();

			// The dialog can close before ZipFiles finishes, as on cancel, so Run polls
			// _zippingFiles.
			for (int iiii = 70; _zippingFiles && (iiii > 0); iiii--)
			{
				// Wait up to 7 seconds before giving up.
				Thread.Sleep(100);
			}

			if (backupSucceeded)
			{
				bool results = true;

				#region BurnCD If Project will not fit on memory stick
				// Reached only when the CD could not be written as a folder; the zip in the temp
				// folder is burned under the chosen file name.
				if (fromRemovableMedia) // Burn CD
				{
					_isVista = Utils.IsOSVistaOrNewer();
					XPBurnCD crecord = new XPBurnCD();
					string fs = backupDirectoryPassed;
					string fsChar = fs.Substring(fs.Length - 1);
					if (!fsChar.Equals(System.IO.Path.DirectorySeparatorChar.ToString()))
					{
						fs += System.IO.Path.DirectorySeparatorChar;
					}
					fs += backupFileName;
					crecord.AddFile(destinationFileName, backupFileName);
					crecord.AddProgress += new NotifyCDProgress(NotifyCDAddFiles);
					crecord.BlockProgress += new NotifyCDProgress(NotifyCDBurnProgress);
					crecord.BurnComplete += new NotifyCompletionStatus(BurnComplete);
					// Setting both to -1 makes the first progress callback set the range and
					// position.
					_progressPosition = _progressRangeMax = -1;
					Thread burnthread = crecord.RecordDisc(false, false);
					// On Vista and newer the dialog shows three fixed steps (adding, burning,
					// done); otherwise it shows one bar that follows the burner's step counts.
					_progressDlg = new FTM.UI.Common.ProgressDialog(GlobalStrings.WritingToCd, false, _isVista ? 3 : 1, burnthread, new string[] { "lblStatus|||" });
					_progressDlg.SetText(0, GlobalStrings.PreparingCd);
					Application.DoEvents();
					if (_progressDlg.Enabled)
					{
						_progressDlg.ShowDialog();
					}
					if (crecord.IsError)
					{
						mediaDirectoryChar = backupDirectoryPassed.Substring(backupDirectoryPassed.Length - 1);
						if (!mediaDirectoryChar.Equals(System.IO.Path.DirectorySeparatorChar.ToString()))
						{
							backupDirectoryPassed += System.IO.Path.DirectorySeparatorChar;
						}
						MessageBox.Show(GlobalStrings.FailedToBackup + backupDirectoryPassed +
							backupFileName + "\n" + GlobalStrings.CheckCdRom,
							GlobalStrings.Backup, MessageBoxButtons.OK, MessageBoxIcon.Error);

						results = false;
					}
				}
				#endregion
				#region Restore Blank project if desired
				// Puts the pre-consolidation project file back and deletes the files consolidation
				// listed, so the live project is as before; errors here are ignored.
				if (savedFileName != null)
				{
					try
					{
						System.IO.File.Copy(savedFileName, dbFileName, true);
						System.IO.File.SetAttributes(dbFileName, savedAttributes);
						System.IO.File.Delete(savedFileName);

						if (movedFileNames != null)
						{
							foreach (string name in movedFileNames)
							{
								System.IO.File.Delete(name);
							}
						}
					}
					catch (Exception)
					{
					}
				}
				#endregion
				backupDirectoryChar = backupDirectoryPassed.Substring(backupDirectoryPassed.Length - 1, 1);
				if (!backupDirectoryChar.Equals(System.IO.Path.DirectorySeparatorChar.ToString()))
				{
					backupDirectoryPassed = backupDirectoryPassed + System.IO.Path.DirectorySeparatorChar;
				}
				if (results)
				{
					MessageBox.Show(GlobalStrings.FileBackedUpTo + backupDirectoryPassed + backupFileName, GlobalStrings.Backup);
				}
			}
			else
			{
				// On failure the same restore runs and the partial zip is deleted, with errors
				// ignored.
				try
				{
					if (savedFileName != null)
					{
						System.IO.File.Copy(savedFileName, dbFileName, true);
						System.IO.File.SetAttributes(dbFileName, savedAttributes);
						System.IO.File.Delete(savedFileName);

						foreach (string name in movedFileNames)
						{
							System.IO.File.Delete(name);
						}
					}

					System.IO.File.Delete(_destFileName);
				}
				catch (Exception)
				{
				}
			}

			// Only a connection closed by this run is reopened.
			if (_dbWasOpened)
			{
				dbNext.Storage.OpenTemporaryClosedConnection();
			}

			return backupSucceeded;
		}

		#endregion Public methods

		#region Private methods

		#region Threaded run on Vista
		/// <summary>
		/// Handles progress callbacks while files are added to the disc. The label and bar are
		/// touched only when a value changes. Vista uses fixed step 1, while older systems use the
		/// burner's completed and total steps.
		/// </summary>
		void NotifyCDAddFiles(int nCompletedSteps, int nTotalSteps)
		{
			// Until burner is complete, explanations are given on first progress bar.
			string text = GlobalStrings.BackUpAddingMessage;
			if (!_labelText.Equals(text))
			{
				_labelText = text;
				_progressDlg.SetText(0, text);
			}

			if (_isVista)
			{
				if (_progressPosition != 1)
				{
					_progressPosition = 1;
					_progressDlg.StepTo(1);
				}
			}
			else
			{
				if (_progressRangeMax != nTotalSteps)
				{
					_progressRangeMax = nTotalSteps;
					_progressDlg.SetRange(0, nTotalSteps);
					_progressDlg.StepTo(0);
				}

				if (_progressPosition != nCompletedSteps)
				{
					_progressPosition = nCompletedSteps;
					_progressDlg.SetPosition(nCompletedSteps);
				}
			}
		}

		/// <summary>
		/// Uses the same scheme for the burn phase, with Vista moving to step 2.
		/// </summary>
		void NotifyCDBurnProgress(int nCompletedSteps, int nTotalSteps)
		{
			// Until burner is complete, explanations are given on first progress bar.
			string text = GlobalStrings.BackUpBurningMessage;
			if (!_labelText.Equals(text))
			{
				_labelText = text;
				_progressDlg.SetText(0, text);
			}

			if (_isVista)
			{
				if (_progressPosition != 2)
				{
					_progressPosition = 2;
					_progressDlg.StepTo(2);
				}
			}
			else
			{
				if (_progressRangeMax != nTotalSteps)
				{
					_progressRangeMax = nTotalSteps;
					_progressDlg.SetRange(0, nTotalSteps);
					_progressDlg.StepTo(0);
				}

				if (_progressPosition != nCompletedSteps)
				{
					_progressPosition = nCompletedSteps;
					_progressDlg.SetPosition(nCompletedSteps);
				}
			}
		}

		/// <summary>
		/// On burn completion, Vista marks step 3. The dialog result is then set through
		/// BeginInvoke on the dialog's own thread, so the modal ShowDialog in Run returns.
		/// </summary>
		void BurnComplete(uint status)
		{
			if (_isVista)
			{
				_progressDlg.StepTo(3);
			}

			_progressDlg.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate()
			{
				_progressDlg.DialogResult = DialogResult.OK;
			});
		}

		#endregion

		/// <summary>
		/// ZipFiles runs on a background thread that is handed to the progress dialog, not started
		/// here. The thread takes the caller's UI culture so localized strings match. Run waits in
		/// ShowDialog and reads _backupSucceeded once the dialog closes.
		/// </summary>
		private bool DoBackup()
		{
			_backupSucceeded = false;

			Thread thread = new Thread(new ThreadStart(ZipFiles));
			thread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
			thread.IsBackground = true;

			// Reset before the dialog can raise Canceled, which sets it again through
			// CancelBackup.
			_cancelBackup = false;

			_progressDlg = new FTM.UI.Common.ProgressDialog(GlobalStrings.Backup, true,
				100, thread, new string[] { GlobalStrings.File });
			_progressDlg.CanCancel = true;
			_progressDlg.Canceled += new EventHandler(CancelBackup);

			if (_progressDlg.Enabled)
			{
				_progressDlg.ShowDialog();
			}

			return _backupSucceeded;
		}

		/// <summary>
		/// Undoes a failed consolidation. With a consolidator, the live file is replaced by the
		/// aside copy and the consolidated files are removed. Without one, consolidation never
		/// began, so only the attributes are reset. The aside copy is deleted in both cases, and
		/// errors are ignored.
		/// </summary>
		private void RestoreSavedProject(string savedFileName, string dbFileName, FileAttributes savedAttributes, IMediaConsolidator consolidator)
		{
			try
			{
				if (consolidator != null)
				{
					System.IO.File.Copy(savedFileName, dbFileName, true);
					var moved = consolidator.MovedFileNames;
					if (moved != null)
					{
						foreach (string name in moved)
						{
							System.IO.File.Delete(name);
						}
					}
				}
				System.IO.File.SetAttributes(dbFileName, savedAttributes);
				if (System.IO.File.Exists(savedFileName))
				{
					System.IO.File.Delete(savedFileName);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Removes a temporary file, ignoring failures.
		/// </summary>
		private void DeleteTempFile(string file)
		{
			try
			{
				System.IO.File.Delete(file);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Runs on the zip thread, naming entries relative to the project file's folder. On success
		/// it sets the dialog result through BeginInvoke; on error it closes the dialog and reports
		/// IO or access errors.
		/// </summary>
		private void ZipFiles()
		{
			ZipOutputStream zipFile = null;
			try
			{
				_zippingFiles = true;

				zipFile = new ZipOutputStream(System.IO.File.Create(_destFileName));
				string startDir = System.IO.Path.GetDirectoryName(_fileName);

				if (_includeSync)
				{
					AddFile(zipFile, _fileName, startDir);
				}
				else
				{
					try
					{
						// Make sure that no sync traces are in the backup.
						string tempDir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
						System.IO.Directory.CreateDirectory(tempDir);
						// Places a copy with the project file's own name in the temp folder, so
						// its entry name matches the one used when sync is kept.
						string activeProjectPath = System.IO.Path.Combine(tempDir, _fileName.Substring(startDir.Length + 1));
						System.IO.File.Copy(_fileName, activeProjectPath);

						SyncManager.RemoveSyncTables(activeProjectPath);

						AddFile(zipFile, activeProjectPath, tempDir);

						System.IO.Directory.Delete(tempDir, true);
					}
					catch
					{
						// Any failure in the stripping path falls back to zipping the live file
						// unchanged.
						AddFile(zipFile, _fileName, startDir);
					}
				}

				// backup.ini sits in the media folder, its entry is named relative to startDir,
				// and it is deleted once zipped.
				AddFile(zipFile, _backupIniPath, startDir);

				DeleteTempFile(_backupIniPath);

				// After a cancel these steps are skipped; the zip is still closed and then
				// deleted.
				if (!_cancelBackup && _includeHistoricalFacts)
				{
					AddFile(zipFile, _historicalFactsPath, startDir);

					DeleteTempFile(_historicalFactsPath);
				}

				if (!_cancelBackup && _includeMedia)
				{
					AddFilesRecursively(zipFile, _mediaDirectory, startDir);
				}

				zipFile.Close();

				_zippingFiles = false;
				if (!_cancelBackup)
				{
					// We're done
					_backupSucceeded = true;
					_progressDlg.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate()
					{
						_progressDlg.DialogResult = DialogResult.OK;
					});
				}
				else
				{
					System.IO.File.Delete(_destFileName);
				}
			}
			catch (Exception ex)
			{
				_backupSucceeded = false;

				// We've got an error condition.
				_progressDlg.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate()
				{
					_progressDlg.Close();
				});

				// Only IO and access errors are shown here; other errors just fail the backup.
				if (ex is System.IO.IOException)
				{
					MessageBox.Show(ex.Message, GlobalStrings.ProductName,
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
				else if (ex is System.UnauthorizedAccessException)
				{
					MessageBox.Show(string.Format(GlobalStrings.CannotCreateAFileInBecauseYouDoNotHaveRightsInThatDirectory,
						System.IO.Path.GetDirectoryName(_destFileName)), GlobalStrings.ProductName,
						MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
		}

		/// <summary>
		/// Raised by the progress dialog. ZipFiles, AddFile and AddFilesRecursively read the flag
		/// between blocks and between files.
		/// </summary>
		private void CancelBackup(object sender, EventArgs e)
		{
			_cancelBackup = true;
		}

		/// <summary>
		/// Adds a file to the zip file.
		/// </summary>
		private void AddFile(ZipOutputStream zipFile, string fileName, string startDir)
		{

			// The level is set per entry, and extensions are matched case-insensitively.
			if (fileName.ToLower().EndsWith(".jpg") || fileName.ToLower().EndsWith(".gif"))
			{
				// Already compressed, don't compress again
				zipFile.SetLevel(0);
			}
			else
			{
				// Best "normal" compression
				zipFile.SetLevel(3);
			}

			_progressDlg.SetText(0, Path.GetFileName(fileName));

			// The entry name is the path after startDir and its separator; for example, a file in
			// startDir's Media subfolder becomes Media\name. The file must lie under startDir.
			ZipEntry entry = new ZipEntry(fileName.Substring(startDir.Length + 1));

			FileInfo fi = new FileInfo(fileName);
			entry.DateTime = fi.LastWriteTime;
			// The declared size must match the bytes written, which is why a cancel pads the entry
			// below.
			entry.Size = fi.Length;

			zipFile.PutNextEntry(entry);

			FileStream file = System.IO.File.Open(fileName, FileMode.Open,
				FileAccess.Read, FileShare.ReadWrite);

			// represents the size of the buffer that is used to transfer the file
			// a small value will take many read/write iterations for an average size file
			// a large buffer size will use a lot of memory
			byte[] buffer = new byte[40960];
			int bytesRead = 0;
			long length = fi.Length;
			try
			{
				do
				{
					bytesRead = file.Read(buffer, 0, buffer.Length);
					zipFile.Write(buffer, 0, bytesRead);

					_zipFilePosition += (ulong)bytesRead;
					// The percent is cumulative over all files against the estimate; for example,
					// 50 MB zipped of 200 MB gives 25. The bar only moves forward and stays below
					// 100, since backup.ini and the facts copy are not in the estimate.
					int newPercent = Convert.ToInt32(_zipFilePosition * 100 / _estimatedSize);
					if (newPercent > _progressLastPercent && newPercent < 100)
					{
						_progressDlg.StepTo(newPercent);
						_progressLastPercent = newPercent;
					}

					length -= bytesRead;

					// On cancel, the rest of the entry is filled from bogusData so it reaches its
					// declared size before returning; ZipFiles then deletes the zip.
					if (_cancelBackup)
					{
						while (length > 0)
						{
							zipFile.Write(bogusData, 0,
								length < bogusData.Length ? (int)length : bogusData.Length);
							length -= bogusData.Length;
						}

						file.Close();
						return;
					}
				} while (bytesRead > 0);

			}
			catch (Exception)
			{
				// Closes the zip so the output file is released, then rethrows to ZipFiles'
				// handler.
				zipFile.CloseEntry();
				zipFile.Close();
				throw;
			}
			finally
			{
				file.Close();
			}
		}

		/// <summary>
		/// Adds all the files in a directory to the zip file.
		/// </summary>
		private void AddFilesRecursively(ZipOutputStream zipFile, string directory,
						string startDir)
		{
			// A missing folder adds nothing. Files are added before subfolders, and a cancel stops
			// the walk between files or folders.
			if (!Directory.Exists(directory))
				return;

			// Process each file in the directory
			string[] files = Directory.GetFiles(directory);
			foreach (string file in files)
			{
				if (_cancelBackup)
				{
					return;
				}

				AddFile(zipFile, file, startDir);
			}

			// Recurse into subdirectories
			string[] subDirectories = Directory.GetDirectories(directory);
			foreach (string subDirectory in subDirectories)
			{
				if (_cancelBackup)
				{
					return;
				}

				AddFilesRecursively(zipFile, subDirectory, startDir);
			}
		}

		/// <summary>
		/// Count the size of files in a directory .
		/// </summary>
		private ulong CountFileBytesRecursively(string directory)
		{
			// Sums file lengths under the folder and all its subfolders; a missing folder counts
			// as 0.
			ulong count = 0;

			if (Directory.Exists(directory))
			{
				// inspect each file in the directory
				string[] files = Directory.GetFiles(directory);
				foreach (string file in files)
				{
					// Add the size of the file
					count += (ulong)(new FileInfo(file)).Length;
				}

				// Recurse into subdirectories
				string[] subDirectories = Directory.GetDirectories(directory);
				foreach (string subDirectory in subDirectories)
				{
					count += CountFileBytesRecursively(subDirectory);
				}
			}
			return count;
		}

		#endregion Private methods

		/// <summary>
		/// Target zip path chosen in Run after name collisions are resolved.
		/// </summary>
		private string _destFileName;
		private string _fileName;
		private string _mediaDirectory;
		private bool _includeMedia;
		private bool _includeSync;
		private bool _includeHistoricalFacts;
		/// <summary>
		/// Reused for the zip dialog and then the CD dialog; callbacks on other threads update it.
		/// </summary>
		private FTM.UI.Common.ProgressDialog _progressDlg = null;
		private bool _cancelBackup;
		/// <summary>
		/// True while ZipFiles runs; Run polls it after the dialog closes.
		/// </summary>
		private bool _zippingFiles;
		private bool _backupSucceeded;
		private ulong _estimatedSize;
		private bool _isVista;
		private bool _dbWasOpened = false;
		private string _backupIniPath = null;
		private string _historicalFactsPath = null;
		private string _syncDatabasePath = null;

		/// <summary>
		/// Bytes zipped so far across all files, divided by _estimatedSize to give the percent.
		/// </summary>
		private ulong _zipFilePosition = 0;
		private int _progressLastPercent = 0;
		/// <summary>
		/// Burn progress values last shown, where -1 means none yet.
		/// </summary>
		private int _progressRangeMax = -1;
		private int _progressPosition = -1;
		/// <summary>
		/// Last label shown during burning, kept to avoid repeating SetText with the same text.
		/// </summary>
		private string _labelText = "";

		/// <summary>
		/// Fill data written on cancel to complete an entry's declared size.
		/// </summary>
		byte[] bogusData = new byte[1000];
	}
}
