/*
 * Runs the sequence that follows opening a tree file, and handles events that arrive while the
 * tree is open. OnOpenFtmDatabase registers services and builds a new command manager. It then
 * hooks the save events, repairs the home and current person, copies tree settings into
 * application settings, and opens sync, possibly restoring it. It starts background sync
 * validation and finally raises the opened events. A missing drive or lost connection leads to an
 * emergency close on the UI thread. Cloud media downloads are applied at once or buffered in
 * _downloadedMedia until the next open drains them. Command manager events log history macros and
 * fire global event topics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using FTM.Connectivity;
using FTM.Data;
using FTM.Data.Commands.Media;
using FTM.Data.Commands.CommandCreators;
using FTM.Data.Commands.ColorCoding;
using FTM.Data.Commands.Person;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Managers;
using FTM.Services;
using FTM.Shared;
using Settings = FTM.Shared.Settings;
using FTM.Shared.AlbumWalk.Interfaces;
using FTM.Shared.Commands;
using FTM.Shared.Controls.ImageProcessing;
using ImageUtils = FTM.Shared.Controls.ImageProcessing.ImageUtils;
using FTM.Shared.Services;
using static FTM.Shared.Utils;
using FTM.Sync;
using FTM.Sync.Composite;
using FTM.Sync.Manager;
using FTM.UI;
using FTM.UI.CustomMessageBoxes;
using FTM.UI.Common.Services;
using FTM.UI.PlanModule.SpecificSyncEntities;
using global::Sync.SMK;
using WebServiceProxies;

using Timer = System.Windows.Forms.Timer;
using SyncManager = FTM.Sync.Composite.SyncManager;

namespace FTM
{
    /// <summary>
    /// Defines main controller for the WorkItem.
    /// </summary>
    public partial class FTMController : WorkItemController, IMsgLoopProcessor
    {
        /// <summary>
        /// Every step reads _dbManager, _dbStorage or _dbInterface, so they must already refer to
        /// the tree being opened. The order matters: person repair comes before sync opens, and
        /// sync opens before validation is queued and the opened events are raised.
        /// </summary>
        private void OnOpenFtmDatabase(bool replaceProjectId, bool isAReopen, Guid newProjectId, bool openWithoutSyncValidation, bool forceSelectHomePerson)
        {
            InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 13, "App.TreeOpened");

            // Create services 
            WorkItem.Services.AddOnDemand<HistoryListManager, IHistoryListService>();
            // The pool is registered on demand only when no pool is present, so a reopen keeps the
            // existing one; the flag is cleared only in that case.
            if (!WorkItem.Services.Contains<FTM.Shared.AlbumWalk.Interfaces.IAlbumWalkTapFilePool>())
            {
                _albumWalkTapFilePoolCreated = false;
                WorkItem.Services.AddOnDemand<FTM.Data.AlbumWalk.AlbumWalkTapFilePool, FTM.Shared.AlbumWalk.Interfaces.IAlbumWalkTapFilePool>();
            }

            // Replaces CommandManager.Current with a fresh instance for this tree before any
            // command is created further down.
            InitCommandManager();

            // The true argument makes the lookup fail when the service is not registered, instead
            // of yielding null.
            SyncManager syncManager = WorkItem.Services.Get<ISyncService>(true) as SyncManager;

            // Set custom sync manager to database manager to run on server, not locally inside database
            _dbManager.NextDB.SetCustomSyncManager(new EntitySyncManager(syncManager,
                                        new DbSyncManager(_dbInterface, _dbStorage.IDatabaseManager().GetSyncProvider())));

            // Subscribe to database events
            foreach (IDbDataManager dbm in _dbManager.NextDB.DbManagersList)
            {
                // The managers list may hold null entries; those are skipped rather than
                // subscribed.
                if (dbm == null)
                    continue;

                dbm.Saving += Database_Saving;
                dbm.Saved += Database_Saved;
                dbm.PostSaved += Database_PostSaved;
            }

            // Set current person
            IDataService dataService = WorkItem.Services.Get<IDataService>(true);
            PersonID homePersonId = default(PersonID);
            PersonID currentPersonId = default(PersonID);

            homePersonId = dataService.HomePerson;
            currentPersonId = dataService.CurrentPerson;

            IPerson homePerson = dataService.People.Get(homePersonId);

            // A stored home id can point at a record that no longer exists. The fallback asks for
            // the first person, passing the old id, and makes that person both current and home.
            if (homePerson == null) // No such person?
            {
                var dbFirstPerson = _dbManager.NextDB.DbPersonManager.GetFirstPerson((int)homePersonId);
                if (dbFirstPerson == null)
                {
                    // With no person records at all, the dialog is shown and the method returns
                    // early. The title, sync, settings and opened events below are then never set
                    // up for this file.
                    MyTraceSource.TraceEvent(System.Diagnostics.TraceEventType.Error, 0, "File '{0}' contains no person records", _dbManager.NextDB.FileName);
                    using (var dlg = new CannotOpenTree())
                        dlg.ShowDialog();
                    return;
                }
                homePersonId = (PersonID)dbFirstPerson.ID;
                homePerson = dataService.People.Get(homePersonId);

                dataService.SetCurrentPerson((PersonID)homePersonId);

                // The home-person command stays alive, and is disposed after, the SetHomePerson
                // call and the HomePersonChanged notification.
                using (var command = PersonCommandCreator.Create<CommandSetHomePerson>(homePerson.ToString(), (int)homePersonId))
                {
                    dataService.SetHomePerson((PersonID)homePersonId); // added to update last modufued date
                    HomePersonChanged.Raise(this, new EventArgs<IPerson>(homePerson));
                }
            }

            // Uses the current id read before any fallback; the selection is set again after sync
            // opens, once the final person is known.
            WorkItem.RootWorkItem.State["SelectedPerson"] = dataService.People.Get(currentPersonId);

            _privatized = _dbManager.Settings.FilePrivitized;
            FTMForm.Instance.setPrivatizationFlag(_privatized);
            WorkItem.RootWorkItem.State["BookMode"] = false;
            WorkItem.RootWorkItem.State["ShowFamilyEventsInTimeline"] = false;
            WorkItem.RootWorkItem.State["ShowHistoricalEventsInTimeline"] = false;

            // Read-only storage appends the read-only marker to the file name shown in the title
            // bar.
            if (_dbStorage.IsReadOnly)
                FTMForm.Instance.Text = string.Format(FTMForm.Instance.TitleBarText, Utils.FileNameWithoutExtension(_dbStorage.FileName) + GlobalStrings.ReadOnly);
            else
                FTMForm.Instance.Text = string.Format(FTMForm.Instance.TitleBarText, Utils.FileNameWithoutExtension(_dbStorage.FileName));

            SetCommandState(true, dataService.IsReadOnly);

            // The file goes both into the application's own MRU list and into the shell's
            // recent-documents list.
            Settings.Default.MRU.SafeAdd(new MRUItem(_dbStorage.FileName));
            ShellLib.ShellAddRecent.AddToList(_dbStorage.FileName);

            // Save RIn settings
            var lrin = _dbManager.NextDB.DbSettingsManager;

            // User/Tree Person RIn setting
            if (lrin.AutoRinPersonEnabled == 1)
            {
                // Only a stored value of exactly 1 counts as enabled. Any other value resets the
                // option to 0 and the value to an empty string, so nothing from a previous tree
                // carries over.
                Settings.Default.AutoRINPersonEnabled = true;
                Settings.Default.AutoRINPersonOption = lrin.AutoRinPersonOption;
                Settings.Default.AutoRINPersonValue = lrin.AutoRinPersonValue;
            }
            else
            {
                Settings.Default.AutoRINPersonEnabled = false;
                Settings.Default.AutoRINPersonOption = 0;
                Settings.Default.AutoRINPersonValue = string.Empty;
            }

            // User/Tree Union RIn setting
            if (lrin.AutoRinUnionEnabled == 1)
            {
                // The union numbering follows the same rule as the person numbering above: 1
                // copies the tree's option and value, anything else clears them.
                Settings.Default.AutoRINUnionEnabled = true;
                Settings.Default.AutoRINUnionOption = lrin.AutoRinUnionOption;
                Settings.Default.AutoRINUnionValue = lrin.AutoRinUnionValue;
            }
            else
            {
                Settings.Default.AutoRINUnionEnabled = false;
                Settings.Default.AutoRINUnionOption = 0;
                Settings.Default.AutoRINUnionValue = string.Empty;
            }

            // The formats are read back from Settings after the copy, so they always reflect the
            // tree just opened.
            RINFormatInfo.SetAutoRINPersonFormat(Settings.Default.AutoRINPersonOption, Settings.Default.AutoRINPersonValue);
            RINFormatInfo.SetAutoRINUnionFormat(Settings.Default.AutoRINUnionOption, Settings.Default.AutoRINUnionValue);

            // Publishes the tree's project id through FileUtils before sync uses the same id
            // below.
            Guid ftmProjectId = _dbManager.Settings.ProjectID;
            FileUtils.FtmProjectId = ftmProjectId;

            var syncService = WorkItem.Services.Get<ISyncService>(true);
            syncManager = syncService as SyncManager;
            if (syncManager != null)
            {
                syncManager.TransferService = WorkItem.Services.Get<ITransferService>(true);
                syncManager.LocatorService = WorkItem.Services.Get<ILocatorService>(true);

                // The flag lets the media-download handler be attached only on the first open in
                // this controller's life, so reopening a tree does not subscribe it twice.
                if (_isFirstOpenedTree)
                {
                    syncManager.SyncMediaItemDownloaded += mediaManager_SyncMediaItemDownloaded;
                    _isFirstOpenedTree = false;
                }
            }

            // Sync availability is captured before OpenDatabase and decides one of the restore
            // branches below.
            var syncIsAvailable = syncManager != null && syncManager.IsSyncAvailable;

            // If an initial bulk upload had been started, a separate alternate sync manager opens
            // the same data. It clears what the upload left, then is disposed before the main sync
            // service opens.
            if (BulkUploadEntity.IsInitialUploadWasStarted(lrin))
            {
                using (var tempSyncManager = new FTM.Sync.Manager.SyncManager(isAlternateSyncManager: true))
                {
                    tempSyncManager.OpenDatabase(_dbStorage.IDatabaseManager().SyncManager, ftmProjectId);
                    BulkUploadEntity.ClearDataOfUnsuccessfullInitialUpload(tempSyncManager, lrin);
                }
            }

            // The read-only flag is passed before OpenDatabase so the service opens the tree
            // knowing it cannot write.
            syncService.SetDatabaseIsReadOnly(_dbStorage.IsReadOnly);
            syncService.OpenDatabase(_dbStorage.IDatabaseManager().SyncManager, ftmProjectId);

            // For recovering
            if (!Settings.Default.SyncNeedstoBeRestored)
            {
                // A restore is flagged only when the service reports a non-null current state; a
                // flag already set in Settings stays set.
                var currentState = syncService.GetCurrentState(true);
                if (currentState != null)
                    Settings.Default.SyncNeedstoBeRestored = true;
            }

            var syncRestoreWasAttempted = false;
            var syncWasRestoredSuccessfully = false;

            // The branches are tried in order: splash still visible, network state unknown (which
            // also shows an alert), sync unavailable, then login. Each failure records an error
            // state and skips the restore.
            if(Settings.Default.SyncNeedstoBeRestored)
            {               
                syncRestoreWasAttempted = true;

                var connectionManager = WorkItem.Services.Get<IConnectionManager>();
                
                if (FTMApplication.splashForm != null && FTMApplication.splashForm.Visible)
                {
                    Settings.Default.SyncValidateState = SyncValidateState.Error;
                    Settings.Default.SyncValidateError = SyncValidateErrorType.NoValidationInCaseOfAnotherFileIsOpeningAtTheStartup;
                }
                else if (connectionManager.ConnectionState == ConnectionState.Unknown)
                {
                    Settings.Default.SyncValidateState = SyncValidateState.Error;
                    Settings.Default.SyncValidateError = SyncValidateErrorType.NoValidationInCaseOfAnotherFileIsOpeningAtTheStartup;
                    var messengerService = WorkItem.Services.Get<IFTMMessageBoxService>();

                    FenberaCustomMessageBoxHelper.ShowNoNetworkAlert(messengerService);
                }
                else if (!syncIsAvailable)
                {
                    Settings.Default.SyncValidateState = SyncValidateState.Error;
                    Settings.Default.SyncValidateError = SyncValidateErrorType.NoValidationInCaseOfAnotherFileIsOpeningAtTheStartup;
                }
                else
                {
                    // Login is attempted only when needed, and the state is checked again because
                    // Login may not succeed.
                    if (!FTMSecurity.IsLoggedIn)
                    {
                        FTMSecurity.Login();
                    }

                    if (!FTMSecurity.IsLoggedIn)
                    {
                        Settings.Default.SyncValidateState = SyncValidateState.Error;
                        Settings.Default.SyncValidateError = SyncValidateErrorType.SilentLoginErrorAtTheStartup;
                    }
                    else
                    {
                        // The result is kept in a local so the background task below can report a
                        // successful restore.
                        syncWasRestoredSuccessfully = DoRestoreAndValidateSync(_ftmFileName, true);
                    }
                }
            }
            // Removing before adding keeps exactly one subscription when the same settings manager
            // is seen again on a reopen.
            lrin.LatestDateTimeLocalChanged -= OnLatestDateTimeLocalChanged;
            lrin.LatestDateTimeLocalChanged += OnLatestDateTimeLocalChanged;

            // The task runs off the UI thread. It validates only when logged in and when no
            // restore was attempted in this call, because a restore has already validated.
            // Otherwise it only records a successful restore.
            if (!openWithoutSyncValidation)
            {
                Task.Factory.StartNew(() =>
                {
                    if (FTMSecurity.IsLoggedIn && !syncRestoreWasAttempted)
                    {
                        Settings.Default.SyncValidateState = SyncValidateState.NotStarted;
                        ((SyncManager)syncService).ValidateSyncState(true);
                        // Reports the state produced by validation; the null-conditional call
                        // skips the raise when nothing is subscribed.
                        SyncOnlineChanged?.Raise(null, new EventArgs<FtmSyncState>(syncService.GetCurrentState()));
                    }
                    else
                    {
                        if (syncWasRestoredSuccessfully)
                        {
                            Settings.Default.SyncValidateState = SyncValidateState.RestoreSuccessful;
                        }
                    }

                    // On a first open, a leftover error on the sync manager is cleared; a reopen
                    // keeps it.
                    if (!isAReopen)
                    {
                        SyncManager sm = syncService as SyncManager;

                        if (sm != null)
                        {
                            if (sm.Error != null)
                                sm.Error = null;
                        }
                    }
                });
            }

            // person for showing
            PersonID personId = forceSelectHomePerson ? _dbManager.HomePerson : _dbManager.CurrentPerson;
            // The home person is shown when forced, otherwise the current person. A default id
            // falls back to the first person in the tree.
            if (personId == default(PersonID))
            {
                personId = (PersonID)_dbManager.NextDB.DbPersonManager.GetFirstPerson().ID;
            }

            IPerson person = _dbManager.People.Get(personId);
            // An id that resolves to no person falls back to the first person in the tree as well.
            if (person == null)
            {
                person = _dbManager.People.Get((PersonID)(_dbManager.NextDB.DbPersonManager.GetFirstPerson().ID));
            }

            // Overwrites the selection stored earlier with the person finally chosen for display.
            WorkItem.RootWorkItem.State["SelectedPerson"] = person;

            WorkItem.RootWorkItem.State["PersonMru"] = _dbManager.Settings.PersonsMRUList;

            // These handlers close the tree when its drive is removed or its database connection
            // is lost.
            DriveDetector.Instance.DeviceRemoved += OnDriveRemoved;
            DriveDetector.Instance.DatabaseConnectionLost += OnDatabaseConnectionLost;

            // Notify that FTM database has opened
            FtmDatabaseOpened.Raise(this, new EventArgs<string>(_dbStorage.FileName));
            // The MRU-changed event follows the opened event because the file was added to the MRU
            // list above.
            FileMruChanged.Raise(this, EventArgs.Empty);

            _coPilotController?.OnFtmDatabaseOpened(_dbManager, ftmProjectId, _dbStorage.FileName);

            // Media that finished downloading while no tree was ready is applied now, then the
            // buffer is emptied so it is not applied twice.
            if (_downloadedMedia.Count > 0)
            {
                foreach (int key in _downloadedMedia.Keys)
                {
                    UpdateMediaLink(key, _downloadedMedia[key]);
                }
                _downloadedMedia.Clear();
            }

            // Refreshes the macro-count menu for the new command manager; kinship initialization
            // starts last, after everything above is in place.
            SetChangeMacroCommandMaxCountMenu();

            _dbManager.BeginInitializeKinship();

        }

        /// <summary>
        /// Changes stamped while a sync is running are not reported as DatabaseHasChanged; only
        /// changes outside a sync raise it.
        /// </summary>
        private void OnLatestDateTimeLocalChanged(object o, EventArgs<DateTime> e)
        {
            if (WorkItem.RootWorkItem.Services.Get<ISyncService>().SyncIsInProgress)
            {
                return;
            }
            DatabaseHasChanged.Raise(this, e);
        }

        private void OnDriveRemoved(object sender, DriveDetectorEventArgs e)
        {
            // IndexOf returning 0 means the tree's path starts with the removed drive. For
            // example, drive "E:\" and file "E:\Trees\a.ftm" trigger a close. A null manager or
            // file name yields null, which is not 0, so nothing happens.
            if (_dbManager?.FileName?.IndexOf(e.Drive) == 0)
            {
                EmergencyCloseFtmDatabase();
            }
        }

        private void OnDatabaseConnectionLost(object sender, EventArgs e)
        {
            // The idle handler unsubscribes itself before closing, so it runs at most once per
            // subscription at the next idle moment.
            void Application_Idle(object s, EventArgs eventArgs)
            {
                Application.Idle -= Application_Idle;
                EmergencyCloseFtmDatabase();
            }

            // This code is executed in worker thread, so we need to suspend emergency closing to the moment when this thread became idle
            Application.Idle += Application_Idle;
        }

        /// <summary>
        /// Closes the tree and shows the disconnect warning. From another thread the work is
        /// marshalled with Invoke, which blocks the caller until it finishes.
        /// </summary>
        private void EmergencyCloseFtmDatabase()
        {
            Action action = () =>
            {
                CloseFtmDatabase(false);

                MessageBox.Show(GlobalStrings.DeviceWithTreeDisconnectedDescription
                   , GlobalStrings.DeviceWithTreeDisconnectedTitle
                   , MessageBoxButtons.OK
                   , MessageBoxIcon.Warning);
            };

            if (FTMForm.Instance.InvokeRequired)
            {
                FTMForm.Instance.Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Applies a buffered download to a media record on the UI thread. Media ids not found in
        /// the tree are ignored.
        /// </summary>
        private void UpdateMediaLink(int mediaID, string filename)
        {
            var mediaObject = _dbManager.Media.Get((MediaID)mediaID);
            if (mediaObject != null)
            {
                Action action = () =>
                {
                    List<IMedia> newMedia = new List<IMedia>();
                    newMedia.Add(mediaObject);
                    // The edit is wrapped in an edit-media command so the change goes through the
                    // command manager like a user edit.
                    using (MediaCommandCreator.Create<CommandEditMedia>(newMedia, (IMediaContainer)null, false, true))
                    {
                        // The path comparison ignores case. Person photos are refreshed only when
                        // the path really changes, but the thumbnail is rebuilt either way.
                        if (!mediaObject.Filename.Equals(filename, StringComparison.InvariantCultureIgnoreCase))
                        {
                            mediaObject.Filename = filename;
                            var personIdsWithProfile = _dbManager.NextDB.DbPersonManager.GetPersonIdsByPreferedMediaId((int)mediaObject.ID);
                            foreach (int item in personIdsWithProfile)
                                 (_dbManager.People.Get(item) as IPerson2)?.RefreshPersonPhoto();
                        }
                        mediaObject.Thumbnail = ImageUtils.CreateThumbnail(mediaObject.Filename);
                    }
                };

                if (FTMForm.Instance.InvokeRequired)
                {
                    FTMForm.Instance.Invoke(action);
                }
                else
                {
                    action();
                }
            }
        }

        // cloud
        private void mediaManager_SyncMediaItemDownloaded(object sender, EventArgs<Tuple<string /*path*/, long?/*ucdmID*/, string>> e)
        {
            // Item2 is a nullable long turned into text. A null id gives an empty string, and a
            // value outside the int range fails to parse; in both cases the event is ignored.
            var filename = e.Data.Item3;
            var mediaID = 0;
            if (int.TryParse(e.Data.Item2.ToString(), out mediaID))
            {
                // With an open, undisposed manager and a person manager present, the download is
                // applied immediately; otherwise it is buffered for the next open.
                if (_dbManager is { IsDisposed: false })
                {
                    if (_dbManager.NextDB?.DbPersonManager != null)
                    {
                        FinalizeMediaDownload(mediaID, filename);
                        return;
                    }
                }

                // When an id is already buffered, the first file name is kept and later ones are
                // dropped.
                if (!_downloadedMedia.ContainsKey(mediaID))
                    _downloadedMedia.Add(mediaID, filename);
            }
        }

        /// <summary>
        /// Puts the tree's sync state back to the entry kept for a restore (the tree file came
        /// back from a backup) and validates it against the online tree. False when there is no
        /// sync manager or no restore entry to go back to.
        /// </summary>
        private bool DoRestoreAndValidateSync(string ftmFileName, bool checkTreeInfo)
        {
            var syncManager = WorkItem.Services.Get<ISyncService>() as SyncManager;
            if (syncManager == null || !syncManager.SetStateToRestoreState())
                return false;
            // The restore flag is cleared only after the restore state is set, so a failed attempt
            // leaves it for the next open.
            Settings.Default.SyncNeedstoBeRestored = false;
            syncManager.ValidateSyncState(checkTreeInfo);
            return true;
        }

        /// <summary>
        /// The thumbnail is computed on the calling thread. Only the model updates are
        /// marshalled to the UI thread.
        /// </summary>
        private void FinalizeMediaDownload(int mediaID, string filePath)
        {
            // A media id that is not in the tree ends the method without changes.
            var media = _dbManager.Media.Get((MediaID)mediaID);
            if (media == null)
            {
                return;
            }
            var personsIdWithProfile = _dbManager.NextDB.DbPersonManager.GetPersonIdsByPreferedMediaId(mediaID);
            var needToCreateProfilePictures = personsIdWithProfile.Any();

            // The thumbnail is built from the new file before marshalling, so image work stays off
            // the UI thread when called from a worker.
            var mediaThumbnail = ImageUtils.CreateThumbnail(filePath);

            if (FTMForm.Instance.InvokeRequired)
            {
                // Invoke blocks until SetFilePath has run on the UI thread.
                FTMForm.Instance.Invoke((Action)SetFilePath);
            }
            else
                SetFilePath();
            return;

            // The local function uses the values computed above (media, path, thumbnail, person
            // ids), so the UI thread does no lookups or image work.
            void SetFilePath()
            {
                // The media's hash is read from its file, so the new file gives the new hash.
                media.Filename = filePath;

                media.Thumbnail = mediaThumbnail;

                if (needToCreateProfilePictures)
                {
                    foreach (var personId in personsIdWithProfile)
                        (_dbManager.People.Get(personId) as IPerson2)?.RefreshPersonPhoto();
                }
            }
        }

        /// <summary>
        /// Creates a new command manager for each opened tree and wires its events. The direct
        /// StateChanged call sets Undo and Redo to match the new, empty history.
        /// </summary>
        private void InitCommandManager()
        {
            CommandManager.Current = WorkItem.Services.AddNew<CommandManager>();
            CommandManager.Current.Initialize(Enumerable.Empty<FTMCommand>());
            CommandManager.Current.StateChanged += CommandManager_StateChanged;
            CommandManager.Current.CommandExecuted += CommandManager_CommandExecuted;
            CommandManager.Current.CommandUnexecuted += CommandManager_CommandUnexecuted;
            CommandManager.Current.CommandAdded += CommandManager_CommandAdded;
            CommandManager_StateChanged(CommandManager.Current, EventArgs.Empty);
        }

        private void CommandManager_StateChanged(object sender, EventArgs e)
        {
            var manager = (CommandManager)sender;
            
            // Undo and Redo availability follows the manager's CanUndo and CanRedo after every
            // state change.
            SetCommandState("Undo", manager.CanUndo);
            SetCommandState("Redo", manager.CanRedo);
        }

        private void CommandManager_CommandAdded(object sender, EventArgs<FTMCommand> e)
        {
            // Every macro added while a tree is open gets a current-person command appended, built
            // with the current person as both arguments.
            var macro = e.Data as MacroCommand;
            if (macro != null && _dbManager != null)
            {
                var cmd = new CommandSetCurrentPerson(_dbManager.CurrentPerson, _dbManager.CurrentPerson, _dbManager.NextDB.DbSettingsManager);
                macro.Add(cmd);

                // save command
                if (macro.IsRootCommand && macro.IsHistoryCommand)
                    _dbManager.NextDB.DbChangeLogManager.UpdateCommand(macro);

                // A colour-coding macro raises its after-unexecute events as soon as it is added.
                if (e.Data is ColorCodingMacroCommand)
                    FireGlobalNotification(sender, e.Data.EventsToFireAfterUnexecute, e);
            }

            var cloudService = WorkItem.Services.Get<IFileSyncSmkCloudService>();
        }

        private void CommandManager_CommandUnexecuted(object sender, EventArgs<FTMCommand> e)
        {
            FireGlobalNotification(sender, e.Data.EventsToFireAfterUnexecute, e);
        }

        private void CommandManager_CommandExecuted(object sender, EventArgs<FTMCommand> e)
        {
            // Without an available database manager, neither logging nor notifications happen for
            // the executed command.
            if (!IsDbManagerAvailable)
            {
                return;
            }

            var macro = e.Data as MacroCommand;
            if (macro != null)
            {
                if (macro.IsRootCommand && macro.IsHistoryCommand)
                {
                    _dbManager.NextDB.DbChangeLogManager.UpdateCommand(macro);
                }
            }

            // Notifications use the after-execute flags; the unexecute handler uses the
            // after-unexecute flags instead.
            FireGlobalNotification(sender, e.Data.EventsToFireAfterExecute, e);
        }

        /// <summary>
        /// Only root commands (no parent) notify, so commands nested inside a macro do not fire
        /// events of their own. A missing current person is replaced by the id SetCurrentPerson
        /// returns for PersonID.Any.
        /// </summary>
        private void FireGlobalNotification(object sender, FTMCommand.EventsToFire eventsToFire, EventArgs<FTMCommand> e)
        {
            // if command is root command - fire event
            if (e.Data.Parent == null)
            {
                var dataService = WorkItem.Services.Get<IDataService>();
                IPerson curPerson = dataService.People.Get(dataService.CurrentPerson);
                if (curPerson == null)
                {
                    curPerson = dataService.People.Get(dataService.SetCurrentPerson(PersonID.Any));
                }

                // The flags are bits tested one by one, so a single command can fire several
                // topics.
                if ((eventsToFire & FTMCommand.EventsToFire.PersonSelected) == FTMCommand.EventsToFire.PersonSelected)
                {
                    // fire person selected event
                    WorkItem.EventTopics["PersonSelected"].Fire(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(curPerson, true)), WorkItem, PublicationScope.Global);
                }

                if ((eventsToFire & FTMCommand.EventsToFire.ColorCodingResfresh) == FTMCommand.EventsToFire.ColorCodingResfresh)
                {
                    WorkItem.EventTopics["ColorCodingRefresh"].Fire(this, EventArgs.Empty, WorkItem, PublicationScope.Global);
                }

                // GlobalRefresh only changes the payload of this topic. GlobalNotification plus
                // GlobalRefresh sends HardUndoRedo, GlobalNotification alone sends empty args, and
                // GlobalRefresh alone sends nothing.
                if ((eventsToFire & FTMCommand.EventsToFire.GlobalNotification) == FTMCommand.EventsToFire.GlobalNotification)
                {
                    EventArgs args = EventArgs.Empty;
                    if ((eventsToFire & FTMCommand.EventsToFire.GlobalRefresh) == (FTMCommand.EventsToFire.GlobalRefresh))
                    {
                        args = new EventArgs<RefreshType>(RefreshType.HardUndoRedo);
                    }
                    WorkItem.EventTopics["GlobalRefresh"].Fire(this, args, WorkItem, PublicationScope.Global);
                }
            }
        }
    }
}
