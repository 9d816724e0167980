/*
 * Tracks whether this computer holds the original copy of the tree uploaded to the cloud account,
 * and publishes the result as OriginalFileStatus along with its path, sync id and version. A
 * one-shot timer drives the checks. RunCheckExistence queues a background task that lists the
 * server documents and takes the first uploaded one. It compares that document's last machine with
 * this computer, then reads the local database file to compare its sync id and version, and rearms
 * the timer when it finishes. Connection, login, upload, document, sync-service and file-system
 * events start, join or suspend checks. Cancellation goes through _cts, which is swapped under
 * _ctsSyncObj; the current file sync service is guarded by _lockObj; a counter and a reset event
 * report whether a check is running.
 */
using FTM.Connectivity;
using FTM.Shared.TreeVault;
using FTM.UI.PlanModule.SearchManager.DbInfoReader;
using FTM.UI.PlanModule.SearchManager.Interfaces;
using Newtonsoft.Json;
using Sync.SMK;
using Sync.SMK.SydeNor.Client;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace FTM.TreeVault
{
	public class ExistenceOriginalFileWatcher : IExistenceOriginalFileWatcher
	{
		IConnectionManager _connectionManager;
		ICloudSyncService _cloudSyncSrv;
		ISmkCloudTreeUploadService _uploadSrv;
		/// <summary>
		/// AutoReset is false, so each Start yields a single tick; the next tick is only scheduled
		/// when a check calls SetTimerInterval in its finally block.
		/// </summary>
		System.Timers.Timer _timer;

		const double CheckInterval = 60000;    // 60s

		bool _cloudChecked = false;
		OriginalFileStatus _originalFileStatus = OriginalFileStatus.Unknown;
		/// <summary>
		/// Updated through SetRealOriginalFileStatus, which never raises an event, unlike the
		/// reported status in _originalFileStatus.
		/// </summary>
		OriginalFileStatus _realOriginalFileStatus = OriginalFileStatus.Unknown;

		/// <summary>
		/// Suspend cancels this source and replaces it. The replaced source moves to _ctsPrev and
		/// is disposed only at the next replacement, so a token already captured by a running check
		/// keeps a live source for one more cycle.
		/// </summary>
		CancellationTokenSource _cts;
		CancellationTokenSource _ctsPrev;
		object _ctsSyncObj = new object();
		object _lockObj = new object();

		IFileSyncSmkCloudService _fileSyncService;
		/// <summary>
		/// Set by the sync service's start and finish events; CheckLocalDocument reads it under
		/// _lockObj to turn a version mismatch into Unknown.
		/// </summary>
		volatile bool _isLocalFileSyncing = false;

		bool _isFirstConnectingInProcess;

		bool _isDisabled;

		/// <summary>
		/// Copied from the sync service's IsTreeRelinked. While it is true, a check publishes only
		/// an Exists result. FileSyncService_SyncFinished clears it.
		/// </summary>
		bool _isRelinking = false;

		#region Local doc watching

		FileSystemWatcher _fsw;

		string _fswUriPath;     // uri in local format
		string _fswLocalFullPath;   // local path of the watched file

		#endregion Local doc watching


		/// <summary>
		/// Handed to CheckExistenceImmediately callers so they join the running check instead of
		/// starting another; the check's finally block sets it back to null.
		/// </summary>
		volatile Task _lastCheckTask = null;

		#region List of docs on server

		const double DocsListCheckInterval = 30000;    // 30s
		/// <summary>
		/// Cache period passed to the server list and status calls. OnDocumentsChanged sets it to 0
		/// so the next check passes a zero period; a successful list call sets it back to 30 s. If
		/// the list call throws, the 0 stays for the following check.
		/// </summary>
		double _getDocsListInterval = DocsListCheckInterval;
		DateTime _lastTVDocResponseTime = DateTime.MinValue;
		/// <summary>
		/// Previous uploaded document seen by a check, used as the baseline for
		/// TreeOnServerIsChanged. While it is null, the next sighting only sets the baseline and
		/// raises nothing.
		/// </summary>
		DocumentGetResponse _lastTVDocResponse = null;
		/// <summary>
		/// Stored by a check's finally block only when the status is Exists; it is cleared when a
		/// later check gets a different document service for the tree.
		/// </summary>
		IDocumentCloudService _existentDocSrv = null;

		#endregion

		volatile bool _isSuspended = false;

		public event EventHandler StateChecked;

		/// <summary>
		/// Runs a first check right away when online and logged in. That check starts before the
		/// handlers below are subscribed.
		/// </summary>
		public ExistenceOriginalFileWatcher(ICloudSyncService cloudSyncSrv, ISmkCloudTreeUploadService uploadSrv, IConnectionManager connectionManager)
		{
			_connectionManager = connectionManager;

			_cloudSyncSrv = cloudSyncSrv;

			_uploadSrv = uploadSrv;

			_cts = new CancellationTokenSource();

			_timer = new System.Timers.Timer();
			_timer.AutoReset = false;
			_timer.Elapsed += new ElapsedEventHandler(Timer_Elapsed);

			// With a null connection manager, the ?. yields null, which is never equal to Offline,
			// so only IsLoggedIn decides.
			if (_connectionManager?.ConnectionState != ConnectionState.Offline && _cloudSyncSrv.IsLoggedIn)
				RunCheckExistence();

			if (_connectionManager != null)
				_connectionManager.ConnectionStateChangedEvent += ConnectionManager_ConnectionStateChangedEvent;

			_cloudSyncSrv.LoginStateChanged += CloudSyncSrv_LoginStateChanged;
			_cloudSyncSrv.DocumentsChanged += CloudSyncSrv_DocumentsChanged;

			_uploadSrv.UploadStarted += UploadSrv_UploadStarted;
			_uploadSrv.UploadFinished += UploadSrv_UploadFinished;

			_cloudSyncSrv.CloudStateReporter.UserChanged += StateReporter_UserChanged;

			_cloudSyncSrv.CloudStateReporter.ConnectedToServer += StateReporter_OnConnectedToServer;

			_cloudSyncSrv.CloudStateReporter.DisconnectedFromServer += StateReporter_OnDisconnectedFromServer;
		}

		/// <summary>
		/// Going offline or logging out only stops the pending tick. Any other state stops the
		/// timer and starts a fresh check, which rearms the timer when it ends.
		/// </summary>
		void ConnectionManager_ConnectionStateChangedEvent(object sender, ConnectionStateChangedEventArgs e)
		{
			if (e.CurrentState == ConnectionState.Offline || !_cloudSyncSrv.IsLoggedIn)
			{
				_timer.Stop();
				return;
			}

			// check immediately
			ForceCheckExistenceImmediately();
		}

		/// <summary>
		/// Any login change drops the ids and version of the previous account. A logout also
		/// publishes Unknown. A login while online starts a check; otherwise the timer stops.
		/// </summary>
		private void CloudSyncSrv_LoginStateChanged(object sender, LoginStateChangedArgs e)
		{
			this.OriginalFileVersion = null;
			this.AccountFileSyncId = this.OriginalFileSyncId = null;

			if (!e.IsLoggedIn)
			{
				this.SetOriginalFileExists(OriginalFileStatus.Unknown, null);
			}

			if (e.IsLoggedIn && _connectionManager?.ConnectionState != ConnectionState.Offline)
			{
				// check immediately
				RunCheckExistence();
			}
			else
			{ 
				_timer.Stop();
			}
		}

		/// <summary>
		/// Any change makes the next check skip the list cache. On Created, NoOriginal is published
		/// after the running check, if there is one, ends, so that check's result cannot replace
		/// it; the next check recomputes.
		/// </summary>
		private void CloudSyncSrv_DocumentsChanged(object sender, (string syncId, CloudDocumentOperation operation) e)
		{
			this.OnDocumentsChanged();

			if (e.operation == CloudDocumentOperation.Created)
			{
				var lastCheck = _lastCheckTask;

				if (lastCheck != null)
				{
					lastCheck.ContinueWith(_ =>
					{
						this.SetOriginalFileExists(OriginalFileStatus.NoOriginal, null);
						this.OriginalFileVersion = this.OriginalFileSyncId = this.AccountFileSyncId = null;
					});
				}
				else
				{
					this.SetOriginalFileExists(OriginalFileStatus.NoOriginal, null);
					this.OriginalFileVersion = this.OriginalFileSyncId = this.AccountFileSyncId = null;
				}

			}
		}

		/// <summary>
		/// Cancels a running check without blocking the upload; the timer is turned off once that
		/// check ends.
		/// </summary>
		private void UploadSrv_UploadStarted()
		{
			this.Suspend(waitUntilStopped: false);
		}

		/// <summary>
		/// On success the baseline response is dropped, so the next check does not report this
		/// upload as a server change. The resumed check starts in the background before Exists is
		/// published here, so its result can later replace it.
		/// </summary>
		private void UploadSrv_UploadFinished(UploadFinishedArgs e)
		{
			if (e.IsSuccessful)
			{
				_lastTVDocResponse = null;
			}

			this.Resume(runCheckExistanceImmediately: true);

			if (e.IsSuccessful)
			{
				this.SetOriginalAndRealFileExists(OriginalFileStatus.Exists, e.LocalFileLocation, e.SyncId);
				this.OnDocumentsChanged();
			}
		}

		/// <summary>
		/// Rearms the one-shot timer for 60 s unless checking is disabled or the watcher is
		/// disposed (_timer is null then). Exceptions from a timer disposed in the meantime are
		/// swallowed.
		/// </summary>
		void SetTimerInterval()
		{
			if (IsDisabled || _timer == null)
			{
				return;
			}

			try
			{
				_timer.Interval = CheckInterval;
				_timer.Start();
			}
			catch
			{ }
		}

		void Timer_Elapsed(object sender, ElapsedEventArgs e)
		{
			// this will set the timer interval
			this.RunCheckExistence();
		}

		/// <summary>
		/// Returns a completed task when disabled, disposed, logged out or already cancelled.
		/// Otherwise it raises the in-progress counter and queues the check. Each path out of the
		/// queued task lowers the counter exactly once: the early return inside it, or its finally
		/// block while the watcher is not disposed; the catch below lowers it if queuing fails.
		/// </summary>
		Task RunCheckExistence()
		{
			if (this.IsDisabled || _disposedValue || _cloudSyncSrv?.IsLoggedIn != true)
			{
				return Task.CompletedTask;
			}

			CancellationToken ct;

			// The token is read under the lock because Suspend swaps _cts. A check that captured
			// the token before the swap sees the cancellation; later checks get the fresh source.
			lock (_ctsSyncObj)
			{
				ct = _cts.Token;
			}

			if (ct.IsCancellationRequested)
			{
				return Task.CompletedTask;
			}

			// Set before Task.Run, so Suspend and CheckExistenceImmediately see the check as
			// running at once.
			this.IsCheckInProgress = true;

			try
			{
				var checkTask = Task.Run(async () =>
				{
					// State may change between queuing and running. This return is outside the
					// try, so it lowers the counter itself.
					if (this.IsDisabled || _disposedValue || _cloudSyncSrv?.IsLoggedIn != true)
					{
						IsCheckInProgress = false;
						return;
					}

					IDocumentCloudService docSrv = null;

					try
					{
						ct.ThrowIfCancellationRequested();

						// Read once, so all three server calls of this check use the same period
						// even if OnDocumentsChanged resets the field in the meantime.
						double cachePeriod = _getDocsListInterval;

						var listOfDocs = await _cloudSyncSrv.Documents.GetListOfDocuments(TimeSpan.FromMilliseconds(cachePeriod), ct);

						_getDocsListInterval = DocsListCheckInterval;

						// Only the first document flagged as uploaded is considered; when none is
						// flagged, the else branch publishes NoOriginal.
						var tvDoc = listOfDocs.FirstOrDefault(doc => doc.DatabaseAlreadyUploaded);
						
						if (tvDoc != null)
						{
							this.AccountFileSyncId = tvDoc.SyncId;

							// When another machine uploaded last, the result is ExistsButNotLocaly
							// without reading any local file. The version and original sync id are
							// cleared, but AccountFileSyncId keeps the server id.
							if (tvDoc.LastMachine != FTM.Shared.Utils.GetComputerName())
							{
								SetOriginalFileExistsAndIsFirstConnectingFlag(OriginalFileStatus.ExistsButNotLocaly, null, false, OriginalFileStatus.ExistsButNotLocaly);
								this.OriginalFileVersion = this.OriginalFileSyncId = null;

								// do not check local. We cant do unless we can compare machine ids.
							}
							else
							{
								#region possible relinking

								// If the attached file sync service points to a different sync id
								// or location than the server document, it is detached under
								// _lockObj and its syncing and relinking flags are reset.
								lock (_lockObj)
								{
									if (_fileSyncService != null)
									{
										// it is possible that we have switched to another document while checking the previous
										if (_fileSyncService.SyncId != tvDoc.SyncId || _fileSyncService.LastFileLocationURI.AbsoluteUri != tvDoc.LastFileLocationURI)
										{
											UnsubscribeFromFileSyncService();

											_fileSyncService = null;
											_isLocalFileSyncing = false;
											_isRelinking = false;
										}
									}
								}

								#endregion

								SyncStatusResponse syncStatus;

								try
								{
									// A failure here clears the version and sync id and reaches
									// the outer catch, which publishes Unknown; a cancellation
									// passes through without clearing them.
									docSrv = _cloudSyncSrv.Documents.GetDocument(tvDoc.SyncId);

									if (_existentDocSrv != null && docSrv != _existentDocSrv)
									{
										_existentDocSrv = null;
									}

									// we need status to get version of file on server
									syncStatus = await docSrv.GetSyncStatus(TimeSpan.FromMilliseconds(cachePeriod), ct);

									OriginalFileSyncId = tvDoc.SyncId;
									OriginalFileVersion = syncStatus.Version;
								}
								catch (Exception ex) when (!(ex is OperationCanceledException))
								{
									this.OriginalFileVersion = this.OriginalFileSyncId = null;

									throw;
								}

								ct.ThrowIfCancellationRequested();

								// Any job in the document status counts as an open server job;
								// CheckLocalDocument then turns a version mismatch into Unknown.
								var docStatus = await docSrv.GetDocumentStatus(TimeSpan.FromMilliseconds(cachePeriod), ct).ConfigureAwait(false);

								ct.ThrowIfCancellationRequested();

								// Item1 is the status, Item2 tells whether a file is at the path,
								// and Item3 tells whether the result is Unknown because a local
								// sync is running.
								var localFileCheckRes = await CheckLocalDocument(tvDoc.LastFileLocationURI, tvDoc.SyncId, syncStatus.Version, docStatus.Jobs.Any(), ct);

								ct.ThrowIfCancellationRequested();

								OriginalFileStatus curStatus = localFileCheckRes.Item1;

								// On Exists, the FileSystemWatcher is pointed at the server's
								// location. A location that differs, ignoring case, stops the old
								// watcher; the new one filters on the file name inside its
								// directory. Errors while creating it are swallowed, and the
								// status is still published below.
								if (localFileCheckRes.Item1 == OriginalFileStatus.Exists)
								{
									// check if file name have been changed
									if (_fswUriPath?.Equals(tvDoc.LastFileLocationURI, StringComparison.OrdinalIgnoreCase) == false)
									{
										StopWatchingLocalFile();
									}

									// init watcher again
									if (_fswUriPath == null)
									{
										try
										{
											_fswUriPath = tvDoc.LastFileLocationURI;
											var fileULocation = new Uri(_fswUriPath);
											_fswLocalFullPath = fileULocation.LocalPath;

											_fsw = new FileSystemWatcher(Path.GetDirectoryName(_fswLocalFullPath), Path.GetFileName(_fswLocalFullPath));

											_fsw.Renamed += SyncedFile_Renamed;
											_fsw.Deleted += SyncedFile_Deleted;
											_fsw.Created += SyncedFile_Created;

											_fsw.EnableRaisingEvents = true;
										}
										catch (Exception)
										{
										}
									}
								}

								// When Item3 is true, this round publishes nothing and the status
								// waits for the sync to finish. During relinking only Exists is
								// published.
								if (!localFileCheckRes.Item3)
								{
									if (!_isRelinking)
									{
										// 10.09.2022: Status should NOT be set "Original" during currently running Relinking process 
										// (while file is opened in the tree/сard window) until Relinking process is finished.

										SetOriginalFileExistsAndIsFirstConnectingFlag(localFileCheckRes.Item1, tvDoc.LastFileLocationURI, false, curStatus);
									}
									else if (localFileCheckRes.Item1 == OriginalFileStatus.Exists)
									{
										// 05.01.2023: OriginalFileStatus.Exists is important event during currently running Relink process
										// because we need know the moment the original file is verified and the relink process starts.

										SetOriginalFileExistsAndIsFirstConnectingFlag(localFileCheckRes.Item1, tvDoc.LastFileLocationURI, false, curStatus);
									}
								}
							}

							#region raise doc changed event

							// Raised only when a baseline exists and the machine, location or name
							// differs from it. Example: the baseline has LastMachine A and this
							// response has B, so handlers get the sync id and the last file
							// location.
							var isDocChanged = (_lastTVDocResponse != null &&
							(tvDoc.LastMachine != _lastTVDocResponse.LastMachine ||
								tvDoc.LastFileLocationURI != _lastTVDocResponse.LastFileLocationURI ||
								tvDoc.DocName != _lastTVDocResponse.DocName));

							_lastTVDocResponse = tvDoc;
							_lastTVDocResponseTime = DateTime.UtcNow;

							if (isDocChanged)
							{
								this.TreeOnServerIsChanged?.Invoke(this, (tvDoc.SyncId, tvDoc.LastFileLocationURI));
							}

							#endregion
						}
						else
						{
							// file does not exists on server
							StopWatchingLocalFile();

							SetOriginalFileExistsAndIsFirstConnectingFlag(OriginalFileStatus.NoOriginal, 
								null, false, OriginalFileStatus.NoOriginal);
							this.OriginalFileVersion = OriginalFileSyncId = 
								AccountFileSyncId = null;

							if (_lastTVDocResponse != null)
							{
								_lastTVDocResponse = null;

								// raise doc changed event, because doc doesn't exists on server
								this.TreeOnServerIsChanged?.Invoke(this, (null, null));
							}
						}

						return;
					}
					catch (OperationCanceledException)
					{
						// Check was cancelled due to upload or sign out.
						return;
					}
					catch (Exception ex)
					{
						// Errors publish Unknown unless the watcher is disposed or relinking is in
						// progress.
						if (!_disposedValue)
						{
							if (!_isRelinking)
							{
								SetOriginalFileExistsAndIsFirstConnectingFlag(OriginalFileStatus.Unknown, null, false, OriginalFileStatus.Unknown);
							}
						}

						return;
					}
					finally
					{
						// After Dispose, only the task reference is reset; otherwise the counter
						// is lowered, StateChecked is raised with handler exceptions ignored, and
						// the timer is rearmed.
						if (docSrv != null && this.OriginalFileStatus == OriginalFileStatus.Exists)
						{
							_existentDocSrv = docSrv;
						}

						// do clean up even when object was disposed

						if (!_disposedValue)
						{
							_lastCheckTask = null;

							this.IsCheckInProgress = false;

							try
							{
								StateChecked?.Invoke(this, null);
							}
							catch (Exception)
							{ 
							}

							SetTimerInterval();
						}
						else
						{
							// reset task to unblock dispose
							_lastCheckTask = null;
						}
					}
				});

				_lastCheckTask = checkTask;

				return checkTask;
			}
			catch
			{
				this.IsCheckInProgress = false;
				throw;
			}
		}

		// it is not guaranteed that only 1 local file watcher will be running at a time
		// OriginalFileExistsChecker should be revised first
		private void SyncedFile_Created(object sender, FileSystemEventArgs e)
		{
			CheckExistenceImmediately();
		}

		/// <summary>
		/// A null path means watching has stopped. When the watched file itself is renamed away, it
		/// is gone from its location, so NotExists is published at once. A rename of something else
		/// into its place starts a check.
		/// </summary>
		private void SyncedFile_Renamed(object sender, RenamedEventArgs e)
		{
			var fileLocalFullPath = _fswLocalFullPath;

			if (fileLocalFullPath == null)
			{
				return;
			}
			///	e.OldFullPath is the file being updated with a File.Move during download
			else if (e.OldFullPath.Equals(fileLocalFullPath, StringComparison.OrdinalIgnoreCase))
			{
				SetOriginalFileExists(OriginalFileStatus.NotExists, _fswUriPath);
			}
			else
			{
				CheckExistenceImmediately();
			}
		}

		/// <summary>
		/// Published without a server call; the next check recomputes the status.
		/// </summary>
		private void SyncedFile_Deleted(object sender, FileSystemEventArgs e)
		{
			// wait when remote check would be made
			SetOriginalFileExists(OriginalFileStatus.NotExists, _fswUriPath);
		}

		/// <summary>
		/// Handlers are detached before disposal, and the paths are cleared so the next Exists
		/// result builds a new watcher.
		/// </summary>
		private void StopWatchingLocalFile()
		{
			if (_fsw == null)
			{
				return;
			}
		
			_fsw.Created -= SyncedFile_Created;
			_fsw.Deleted -= SyncedFile_Deleted;
			_fsw.Renamed -= SyncedFile_Renamed;
			_fsw.Dispose();
			_fsw = null;
			_fswUriPath = null;
			_fswLocalFullPath = null;
		}

		private void SetOriginalFileExists(OriginalFileStatus localFileCheckRes, string lastFileLocationURI)
		{
			if (localFileCheckRes == OriginalFileStatus.Exists)
			{
				OriginalFilePath = new Uri(lastFileLocationURI).LocalPath;
			}
			else
			{
				OriginalFilePath = null;
			}

			OriginalFileStatus = localFileCheckRes;

			WriteToLog($"Existance.SetOriginalFileExists   FINISHED");
		}

		/// <summary>
		/// All values are updated first and the events are raised afterwards, so a handler of
		/// either event sees the flag, both statuses and the path already current.
		/// </summary>
		private void SetOriginalFileExistsAndIsFirstConnectingFlag(OriginalFileStatus localFileCheckRes,
			string lastFileLocationURI, bool isFirstConnectingInProcess, OriginalFileStatus realLocalFileStatus)
		{
			if (localFileCheckRes == OriginalFileStatus.Exists)
			{
				OriginalFilePath = new Uri(lastFileLocationURI).LocalPath;
			}
			else
			{
				OriginalFilePath = null;
			}

			var isFirstConnectingInProcessChanged = SetIsFirstConnectingInProcess(isFirstConnectingInProcess);

			var isOriginalFileStatusChanged = SetOriginalFileStatus(localFileCheckRes);

			SetRealOriginalFileStatus(realLocalFileStatus);

			if (isFirstConnectingInProcessChanged)
			{
				RaiseIsFirstConnectingInProcessChanged();
			}

			if (isOriginalFileStatusChanged)
			{
				RaiseOriginalFileStatusChanged();
			}

			WriteToLog($"Existance.SetOriginalFileExistsAndIsFirstConnectingFlag   FINISHED");
		}

		/// <summary>
		/// Used after a successful upload. It also sets both sync ids but leaves the
		/// first-connecting flag unchanged.
		/// </summary>
		private void SetOriginalAndRealFileExists(OriginalFileStatus fileStatus, Uri fileLocation, string fileSyncId)
		{
			if (fileStatus == OriginalFileStatus.Exists)
			{
				OriginalFilePath = fileLocation.LocalPath;
				OriginalFileSyncId = AccountFileSyncId = fileSyncId;
			}
			else
			{
				OriginalFilePath = null;
				OriginalFileSyncId = AccountFileSyncId = null;
			}

			var isOriginalFileStatusChanged = SetOriginalFileStatus(fileStatus);

			SetRealOriginalFileStatus(fileStatus);

			if (isOriginalFileStatusChanged)
			{
				RaiseOriginalFileStatusChanged();
			}
		}

		/// <summary>
		/// Joins the running check when there is one; otherwise it starts a new one.
		/// </summary>
		public Task CheckExistenceImmediately()
		{
			var checkTask = _lastCheckTask;

			if ( IsCheckInProgress && checkTask != null)
			{
				// return existing task
				return checkTask;
			}

			return ForceCheckExistenceImmediately();
		}

		/// <summary>
		/// Stopping the timer first keeps a pending tick from starting a second check; the new
		/// check rearms the timer when it ends.
		/// </summary>
		private Task ForceCheckExistenceImmediately()
		{
			_timer.Stop();

			return RunCheckExistence();
		}

		public bool IsSupended => _isSuspended;

		/// <summary>
		/// When idle, only the timer is turned off. When a check is running, its token is
		/// cancelled. The caller then either waits up to a minute for every check to end, or the
		/// timer is turned off after the last task if still suspended. A fresh source then replaces
		/// the cancelled one so that Resume can run checks again.
		/// </summary>
		public void Suspend(bool waitUntilStopped)
		{
			if (_disposedValue)
			{
				return;
			}

			_isSuspended = true;

			if ( !IsCheckInProgress)
			{
				_timer.Enabled = false;

				return;
			}

			lock (_ctsSyncObj)
			{
				_cts?.Cancel();
			}

			if ( waitUntilStopped)
			{
				try
				{
					// The timeout result is ignored, so the timer is turned off after a minute
					// even if a check is still running. ObjectDisposedException means Dispose ran
					// meanwhile.
					_checkNotInProgressEvent.Wait(TimeSpan.FromMinutes(1));
				}
				catch (ObjectDisposedException)
				{
					return;
				}

				_timer.Enabled = false;
			}
			else 
			{
				var lastCheck = _lastCheckTask;

				if (lastCheck != null)
				{
					lastCheck.ContinueWith(tsk =>
					{
						if (_isSuspended)
						{
							_timer.Enabled = false;
						}
					});
				}
				else
				{
					_timer.Enabled = false;
				}
			}

			// Reset cancellation token
			lock (_ctsSyncObj)
			{
				_ctsPrev?.Dispose();

				_ctsPrev = _cts;

				_cts = new CancellationTokenSource();
			}
		}

		public void Resume()
		{
			this.Resume(false);
		}

		/// <summary>
		/// Clears the flag. When no check is running, it starts one if asked to, or if the timer is
		/// not running; otherwise it leaves the pending tick to run. A running check rearms the
		/// timer itself.
		/// </summary>
		private void Resume(bool runCheckExistanceImmediately)
		{
			if (_disposedValue)
			{
				return;
			}

			_isSuspended = false;

			if (IsCheckInProgress == false)
			{
				if (runCheckExistanceImmediately || !_timer.Enabled)
				{
					RunCheckExistence();
				}
			}
		}

		// check if there is already a file of this document
		private async Task<(OriginalFileStatus, bool, bool)> CheckLocalDocument(string localPath, string syncId, string lastVersion, bool docHaveOpenedJobsOnServer, CancellationToken ct)
		{
			bool originalFileExistsAtTheLocation = false;
			bool unknownStateDueToSyncing = false;

			OriginalFileStatus returnValue;

			try
			{
				var fileLocation = new Uri(localPath);
				var filePath = fileLocation.LocalPath;

				originalFileExistsAtTheLocation = File.Exists(filePath);

				if (originalFileExistsAtTheLocation)
				{
					var parser = new ProviderDB();

					(ILocalTreeVaultTreeInfoModel dbModel, bool ok) = await parser.LoadTreeVaultTreeInfo(filePath, ct).ConfigureAwait(false);

					returnValue = OriginalFileStatus.Unknown;

					if (ok)
					{
						returnValue = string.Equals(dbModel?.SyncId, syncId, StringComparison.OrdinalIgnoreCase) ? OriginalFileStatus.Exists : OriginalFileStatus.NotExists;
					}

					if (returnValue == OriginalFileStatus.Exists)
					{
						returnValue = string.Equals(dbModel?.VersionMergedToTreeVault, lastVersion, StringComparison.OrdinalIgnoreCase) ? OriginalFileStatus.Exists : OriginalFileStatus.NotExists;

						// A version mismatch becomes Unknown while the server has open jobs, or
						// while the current sync service for this SyncId is syncing or has a
						// pending job. It becomes Exists if the pending job closed at this
						// server version. Otherwise it stays NotExists.
						if (returnValue == OriginalFileStatus.NotExists)
						{
							if ( docHaveOpenedJobsOnServer)
							{
								returnValue = OriginalFileStatus.Unknown;
							}
							else if (_fileSyncService != null && string.Equals(_fileSyncService.SyncId, syncId, StringComparison.OrdinalIgnoreCase))
							{
								lock (_lockObj)
								{
									// local file presence is verified while syncing
									if (this._isLocalFileSyncing || !string.IsNullOrEmpty(dbModel?.PendingJobId))
									{
										returnValue = OriginalFileStatus.Unknown;
										unknownStateDueToSyncing = true;
									}
								}
							}
							else
							{
								bool isThisVersionJobPending = await this.IsVersionPendingUpdateTo(lastVersion, dbModel?.PendingJobId, ct).ConfigureAwait(false);

								if (isThisVersionJobPending)
								{
									returnValue = OriginalFileStatus.Exists;
								}
							}
						}
					}
				}
				else
				{
					returnValue = OriginalFileStatus.NotExists;
				}
			}
			catch (Exception ex) when (!(ex is OperationCanceledException))
			{
				returnValue = OriginalFileStatus.NotExists;
			}

			WriteToLog($"Existance.CheckLocalDocument: res-{returnValue}, originalFileExistsAtTheLocation-{originalFileExistsAtTheLocation}  FINISHED");

			return (returnValue, originalFileExistsAtTheLocation, unknownStateDueToSyncing);
		}

		/// <summary>
		/// True only for a non-empty job id whose job is Closed with a CommitVersion exactly equal
		/// to the version, compared case-sensitively, unlike the comparisons above. Request errors
		/// give false.
		/// </summary>
		private async Task<bool> IsVersionPendingUpdateTo(string version, string pendingJobId, CancellationToken cancellationToken)
		{
			if (string.IsNullOrEmpty(pendingJobId))
			{
				return false;
			}

			var jobs = new JobApi((HttpConfiguration)null);

			try
			{
				var pendingJobStatus = await jobs.GetJobStatusAsync(pendingJobId, null, cancellationToken).ConfigureAwait(false);

				if (pendingJobStatus.Status == JobStatusResponse.StatusEnum.Closed && pendingJobStatus.CommitVersion == version)
				{
					WriteToLog("Existance.IsVersionPendingUpdateTo: FINISHED 1");
					return true;
				}
			}
			catch (Exception exc)
			{
				WriteToLog($"Existance.IsVersionPendingUpdateTo: exception-{exc} FINISHED 2");
				return false;
			}

			WriteToLog("Existance.IsVersionPendingUpdateTo: FINISHED 3");
			return false;
		}

		/// <summary>
		/// These four are written only inside this class; the original sync id and version are
		/// filled only when this computer uploaded last and the server status call succeeded.
		/// </summary>
		public string OriginalFilePath { get; private set; }
		public string OriginalFileSyncId { get; private set; }
		public string AccountFileSyncId { get; private set; }
		public string OriginalFileVersion { get; private set; }

		public OriginalFileStatus OriginalFileStatus
		{
			get => _originalFileStatus;
			private set
			{
				if (SetOriginalFileStatus(value))
				{
					RaiseOriginalFileStatusChanged();
				}
			}
		}

		/// <summary>
		/// Returns whether the value changed without raising the event, so callers can update
		/// several values before raising events.
		/// </summary>
		private bool SetOriginalFileStatus(OriginalFileStatus value)
		{
			var isChanged = _originalFileStatus != value;

			if (isChanged)
			{
				this._originalFileStatus = value;
			}

			WriteToLog($"Existance.SetOriginalFileStatus: FINISHED ");

			return isChanged;
		}



		/// <summary>
		/// Has no change event; readers poll it.
		/// </summary>
		public OriginalFileStatus RealOriginalFileStatus
		{
			get => _realOriginalFileStatus;
			private set
			{
				SetRealOriginalFileStatus(value);
			}
		}

		private bool SetRealOriginalFileStatus(OriginalFileStatus value)
		{
			var isChanged = _realOriginalFileStatus != value;

			if (isChanged)
			{
				_realOriginalFileStatus = value;
			}

			WriteToLog($"Existance.SetRealOriginalFileStatus: FINISHED ");

			return isChanged;
		}

		private void RaiseOriginalFileStatusChanged()
		{
			OriginalFileStatusChanged?.Invoke(this, _originalFileStatus);
		}

		public event EventHandler<OriginalFileStatus> OriginalFileStatusChanged;

		/// <summary>
		/// Moves the connection-state subscription to the new manager, which may be null, and
		/// rearms the timer without running a check now.
		/// </summary>
		public void SetConnectionManager(IConnectionManager connectionManager)
		{
			if ( _connectionManager != null)
			{
				_connectionManager.ConnectionStateChangedEvent -= ConnectionManager_ConnectionStateChangedEvent;
			}

			this._connectionManager = connectionManager;
			
			if (_connectionManager != null)
			{
				_connectionManager.ConnectionStateChangedEvent += ConnectionManager_ConnectionStateChangedEvent;
			}
			
			this.SetTimerInterval();
		}

		/// <summary>
		/// The same instance returns at once with no check. Otherwise the old service is detached
		/// and the new one attached, seeding the syncing and relinking flags; a relinked tree
		/// publishes Exists right away. A check is then forced, also when null detaches the
		/// service.
		/// </summary>
		public void SetCurrentFileSyncService(IFileSyncSmkCloudService fileSyncService)
		{
			lock (_lockObj) 
			{
				if (fileSyncService == _fileSyncService)
				{
					return;
				}

				_isRelinking = false;

				if ( _fileSyncService != null)
				{
					UnsubscribeFromFileSyncService();

					_fileSyncService = null;
					_isLocalFileSyncing = false;
				}

				_fileSyncService = fileSyncService;

				if ( _fileSyncService != null)
				{
					_isLocalFileSyncing = _fileSyncService.IsSyncing;

					_isRelinking = _fileSyncService.IsTreeRelinked;

					if (_isRelinking)
					{
						// The flag is passed as true here, so the first-connecting and status
						// events are raised together after both are set.
						SetOriginalFileExistsAndIsFirstConnectingFlag(OriginalFileStatus.Exists, _fileSyncService.LastFileLocationURI.AbsoluteUri, 
							isFirstConnectingInProcess: true, OriginalFileStatus.Exists);
					}
					else
					{
						IsFirstConnectingInProcess = true;
					}

					SubscribeToFileSyncService();
				}

			}

			// Runs after _lockObj is released; the queued check takes that lock itself.
			this.ForceCheckExistenceImmediately();
		}

		public event EventHandler<(string treeAtId, string currentFileVersion)> TreeOnServerIsChanged;

		private void SubscribeToFileSyncService()
		{
			_fileSyncService.SyncStarted += FileSyncService_SyncStarted;
			_fileSyncService.SyncFinished += FileSyncService_SyncFinished;
			_fileSyncService.FileNameChanged += FileSyncService_FileNameChanged;
		}

		private void UnsubscribeFromFileSyncService()
		{
			_fileSyncService.SyncStarted -= FileSyncService_SyncStarted;
			_fileSyncService.SyncFinished -= FileSyncService_SyncFinished;
			_fileSyncService.FileNameChanged -= FileSyncService_FileNameChanged;
		}

		/// <summary>
		/// During relinking, the first sync start ends the first-connecting phase.
		/// </summary>
		private void FileSyncService_SyncStarted()
		{
			if (_isRelinking)
			{
				this.IsFirstConnectingInProcess = false;
			}

			_isLocalFileSyncing = true;
		}

		/// <summary>
		/// Finishing a sync ends relinking. The docs list cache is dropped and _isRelinking is
		/// cleared, so later checks publish every status again.
		/// </summary>
		private void FileSyncService_SyncFinished(Guid obj)
		{
			this._isLocalFileSyncing = false;

			if (_isRelinking)
			{
				this.OnDocumentsChanged();
				IsFirstConnectingInProcess = false;
				_isRelinking = false;
			}
		}

		/// <summary>
		/// Exists is published at the new location, keeping the current first-connecting flag. When
		/// no check was running, Suspend turned the timer off, so Resume starts a check at once.
		/// </summary>
		private void FileSyncService_FileNameChanged(string obj)
		{
			// pause check to avoid check between setting new name to this enent and download

			this.Suspend(waitUntilStopped: false);

			SetOriginalFileExistsAndIsFirstConnectingFlag(OriginalFileStatus.Exists, _fileSyncService.LastFileLocationURI.AbsoluteUri, 
				IsFirstConnectingInProcess, OriginalFileStatus.Exists);

			this.Resume();
		}

		#region IDisposable Support

		private bool _disposedValue = false;

		/// <summary>
		/// Stops the timer, cancels the token and releases the event, watcher and subscriptions;
		/// _disposedValue is set last. A check still running then skips status updates and leaves
		/// the counter alone.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposedValue)
			{
				if (disposing)
				{
					// free managed resources
					_timer?.Stop();
					_timer?.Dispose();
					_timer = null;

					lock (_ctsSyncObj)
					{
						_cts?.Cancel();
						_cts = null;
					}

					_checkNotInProgressEvent?.Dispose();
					_checkNotInProgressEvent = null;

					_fsw?.Dispose();
					_fsw = null;

					if (_connectionManager != null)
					{
						_connectionManager.ConnectionStateChangedEvent -= ConnectionManager_ConnectionStateChangedEvent;
					}

					_cloudSyncSrv.LoginStateChanged -= CloudSyncSrv_LoginStateChanged;
					_cloudSyncSrv.DocumentsChanged -= CloudSyncSrv_DocumentsChanged;

					_uploadSrv.UploadStarted -= UploadSrv_UploadStarted;
					_uploadSrv.UploadFinished -= UploadSrv_UploadFinished;

					if (_cloudSyncSrv.CloudStateReporter != null)
					{
						_cloudSyncSrv.CloudStateReporter.UserChanged -= StateReporter_UserChanged;

						_cloudSyncSrv.CloudStateReporter.ConnectedToServer -= StateReporter_OnConnectedToServer;

						_cloudSyncSrv.CloudStateReporter.DisconnectedFromServer -= StateReporter_OnDisconnectedFromServer;
					}
				}

				_disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}
		#endregion

		/// <summary>
		/// Disabling publishes Unknown and blocks new checks and timer rearming, but a running
		/// check goes on. Enabling forces a check. Setting the current value again does nothing.
		/// </summary>
		public bool IsDisabled
		{
			get => _isDisabled;
			set
			{
				if ( _isDisabled != value)
				{
					_isDisabled = value;

					if (_isDisabled)
					{
						// do not call cts.Cancel, because we only pause the wachtching, not checking
						SetOriginalFileExists(OriginalFileStatus.Unknown, null);
					}
					else
					{
						// the state is known but it could be changed anytime due the disable
						ForceCheckExistenceImmediately();
					}
				}
			}
		}

		// use for case when we need start check after event from current located in _checkNotInProgressEvent
		public bool IsCheckInProgress 
		{

			get
			{
				try
				{
					return !_checkNotInProgressEvent.IsSet;
				}
				catch
				{
					// ignore on process cancellation
				}

				return false;
			}


			
			// Counts overlapping checks, such as a timer tick plus a forced check. Example: two
			// checks raise the counter to 2; the first to finish brings it to 1 and the event
			// stays reset; the second brings it to 0 and sets the event.
			private set
			{
				if (value)
				{
					Interlocked.Increment(ref _checkProgressCounter);

					_checkNotInProgressEvent.Reset();
				}
				else
				{
					if (Interlocked.Decrement(ref _checkProgressCounter) < 1)
					{
						_checkNotInProgressEvent.Set();
					}
				}
			}
		}

		volatile int _checkProgressCounter = 0;
		ManualResetEventSlim _checkNotInProgressEvent = new ManualResetEventSlim(initialState: true);

		public bool IsFirstConnectingInProcess
		{
			get => _isFirstConnectingInProcess;
			set
			{
				if (SetIsFirstConnectingInProcess(value))
				{
					RaiseIsFirstConnectingInProcessChanged();
				}
			}
		}

		private bool SetIsFirstConnectingInProcess(bool value)
		{
			WriteToLog($"Existance.SetIsFirstConnectingInProcess:  value-{value}, _isFirstConnectingInProcess-{_isFirstConnectingInProcess}");

			var isChanged = _isFirstConnectingInProcess != value;

			if ( isChanged)
			{
				_isFirstConnectingInProcess = value;
			}

			WriteToLog($"Existance.SetIsFirstConnectingInProcess:  FINISHED");

			return isChanged;
		}

		private void RaiseIsFirstConnectingInProcessChanged()
		{
			IsFirstConnectingInProcessChanged?.Invoke(this, _isFirstConnectingInProcess);
		}

		public event EventHandler<bool> IsFirstConnectingInProcessChanged;

		/// <summary>
		/// Affects only the next check, which passes a zero cache period to the server calls.
		/// </summary>
		private void OnDocumentsChanged()
		{
			_getDocsListInterval = 0;
		}

		/// <summary>
		/// Both properties convert the same baseline. They are null before any uploaded document
		/// has been seen, after a check finds none, and after a successful upload.
		/// </summary>
		public DocumentInfo? DocumentInfo => DGRConvert(_lastTVDocResponse, _lastTVDocResponseTime);
		
		public DocumentInfo? SharedDocModel => DGRConvert(_lastTVDocResponse, _lastTVDocResponseTime);

		/// <summary>
		/// The create and modify dates are made relative to the client time at which the response
		/// was stored.
		/// </summary>
		private DocumentInfo? DGRConvert(DocumentGetResponse dgr, DateTime clientUtcTime)
		{
			if (dgr == null)
			{
				return null;
			}

			var si = new DocumentInfo(
			syncId: dgr.SyncId,
			docName: dgr.DocName,
			fenberaTreeId: dgr.FenberaTreeId,
			databaseAlreadyUploaded: dgr.DatabaseAlreadyUploaded,
			personsCount: dgr.PersonsCount,
			mediaCount: dgr.MediaCount,
			homePerson: dgr.HomePerson,
			homePersonSex: (DocumentInfo.HomePersonSexEnum)dgr.HomePersonSex,
			homePersonPicture: dgr.HomePersonPicture,
			lastFileLocationURI: dgr.LastFileLocationURI,
			lastMachine: dgr.LastMachine,
			isModified: dgr.IsModified,
			createDate: dgr.GetCreateDateRelativeToClientTime(clientUtcTime),
			modifyDate: dgr.GetModifyDateRelativeToClientTime(clientUtcTime),
			serverDate: dgr.ServerDate,
			dBSize: dgr.DBSize,
			mediaSize: dgr.MediaSize);

			return si;
		}

		/// <summary>
		/// Compares only the final path segments, case-sensitively; C:\a\Tree.ftm and D:\b\Tree.ftm
		/// give true. Any exception from Path.GetFileName gives false.
		/// </summary>
		public static bool DoesHaveSameFileNames(string localUri, string serverUri)
		{
			try
			{
				var localFileName = Path.GetFileName(localUri);
				var serverFileName = Path.GetFileName(serverUri);

				return localFileName == serverFileName;
			}
			catch
			{
				return false;
			}
		}

		#region Handlers
		/// <summary>
		/// Connecting to the server starts a check unless checks are suspended or one is already
		/// running.
		/// </summary>
		private void StateReporter_OnConnectedToServer(object sender, EventArgs e)
		{
			if (!_isSuspended && !IsCheckInProgress)
			{
				this.ForceCheckExistenceImmediately();
			}
		}

		private void StateReporter_OnDisconnectedFromServer(object sender, EventArgs e)
		{
		}

		private void StateReporter_UserChanged(object sender, EventArgs e)
		{
			if (!_isSuspended && !IsCheckInProgress)
			{
				this.ForceCheckExistenceImmediately();
			}
		}

		/// <summary>
		/// Compares the string, parsed as an absolute URI, with the sync service's local location.
		/// A relative or invalid string gives false, and so does a missing service, because the
		/// comparison is then with null.
		/// </summary>
		private bool LastFileLocationUriTheSameAsSetting(string compareUri)
		{
			bool equals = false;

			try
			{
				equals = new Uri(compareUri, UriKind.Absolute) == _fileSyncService?.LocalFileLocationURI;
			}
			catch (Exception)
			{
				equals = false;
			}

			return equals;
		}

		#endregion

		private void WriteToLog(string text)
		{
		}
    }
}
