using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

using Color = TaldaTor.Shared.Color;

namespace FTM.UI.PlanModule
{
    using TaldaTor.DF.Controls;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Forms.Layout;

    using Data;
    using FTM.Connectivity;
    using FTM.Data.DB;
    using FTM.Data.DF.Utils;
    using FTM.Data.NextDB;

    using FTM_UI_Plan;
    using FTM_UI_Plan.Properties;

    using FTM.Import;
    using FTM.Import.Helpers;
    using FTM.Sync.Manager;
    using FTM.Services;

    using FTM.Shared.Services;
    using FTM.Shared;
    using static FTM.Shared.Utils;

    using EventArgs = FTM.Shared.EventArgs;

    using FTM.Services.FamilySearch;

    using FTM.Sync.Shared;
    using FTM.UI.Common;
    using FTM.UI.Extra;
    using FTM.UI.Extra.Helpers;


    using Microsoft.Practices.CompositeUI.Commands;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using Microsoft.Practices.SmartClient.Library;
    using Newtonsoft.Json;
    using System.Text;
    using System.Windows.Input;

    /// <summary>
    /// Handles the event for opening a new project pane and adding it to the tab pane of the
    /// pedigree module.
    /// </summary>
    public class PlanNewProjectPanelPresenter : Presenter<IPlanNewProjectPanel>
    {
        /// <summary>
        /// Set only when this presenter publishes OpenFtmFile, and cleared in OnFtmDatabaseOpened
        /// once that same file reports open. Only a file opened from here switches to the People
        /// view.
        /// </summary>
        private string _newProjectFileName;
        /// <summary>
        /// Kept from ImportFile so the cancel and failure handlers can remove the sync project
        /// entry and its download file. Each import overwrites it.
        /// </summary>
        private FtmSyncState _lastSyncState;

        #region Event Publishers
        /// <summary>
        /// occurs when status needs to be updated
        /// </summary>
        [EventPublication("StatusUpdate", PublicationScope.Global)]
        public event EventHandler<EventArgs<FtmStatusMessage>> StatusUpdate;


        /// <summary>
        /// occurs when ftm file must be deleted
        /// </summary>
        [EventPublication("DeleteFtmFile", PublicationScope.Global)]
        public event EventHandler<EventArgs<string>> DeleteFtmFile;


        /// <summary>
        /// occurs when ftm file must be opened
        /// </summary>
        [EventPublication("OpenFtmFile", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<string, bool>>> OpenFtmFile;


        /// <summary>
        /// occurs when plan download merging form should appear
        /// </summary>
        [EventPublication("MergeFileFromTreeDownload", PublicationScope.Global)]
        public event EventHandler<EventArgs<String>> MergeFileFromTreeDownload;


        /// <summary>
        /// occurs when Sync UI has completed a sync request
        /// </summary>
        [EventPublication("SyncUIComplete", PublicationScope.Global)]
        public event EventHandler<EventArgs<FtmSyncState>> SyncUIComplete;
        #endregion

        #region Event Subscriptions
        /// <summary>
        /// occurs when Sync UI has completed a sync request
        /// </summary>
        /// <param name="sender">who sent it</param>
        /// <param name="args">generic arguments</param>
        [EventSubscription("SyncUIComplete", ThreadOption.UserInterface)]
        public void HandleSyncComplete(object sender, EventArgs<FtmSyncState> args)
        {
            // The subscription runs on the UI thread, so the view can be touched directly.
            View.HandleSyncComplete(args);
        }
        #endregion

        #region Properties
        ///<summary>
        /// Get the locator service
        ///</summary>
        internal ILocatorService Locator
        {
            get
            {
                // With the flag set, the CAB service lookup throws when the service is missing
                // instead of returning null.
                return WorkItem.RootWorkItem.Services.Get<ILocatorService>(true);
            }
        }

        /// <summary>
        /// Gets the dataservice.
        /// </summary>
        internal TaldaTor.Shared.Interfaces.IDataService DataService
        {
            get
            {
                // No flag here, so a missing service comes back as null.
                return WorkItem.RootWorkItem.Services.Get<TaldaTor.Shared.Interfaces.IDataService>();
            }
        }
        #endregion

        #region "Methods"
        /// <summary>
        /// Sends a status update.
        /// </summary>
        /// <param name="msg">status message</param>
        public void OnStatusUpdate(FtmStatusMessage msg)
        {
            // Published with a null sender, so subscribers cannot tell which presenter raised it.
            if (StatusUpdate != null) StatusUpdate(null, new EventArgs<FtmStatusMessage>(msg));
        }

        /// <summary>
        /// Sends sync complete notification
        /// </summary>
        /// <param name="state">the completed Sync state</param>
        public void OnSyncComplete(FtmSyncState state)
        {
            if (SyncUIComplete != null) SyncUIComplete(null, new EventArgs<FtmSyncState>(state));
        }

        /// <summary>
        /// Handle parse error
        /// </summary>
        /// <param name="ctl"></param>
        public void CheckForImprobableName(PersonNameWithIconControl ctl)
        {
            // A null PersonName means nothing was parsed, so there is nothing to check and no
            // warning is sent.
            if (ctl.PersonName != null)
            {
                // there is a formatted name so make sure it is not improbable
                List<DataChecker.ImprobableName> imprNameList = DataChecker.Default.CheckPersonForErrors(null, ctl.PersonName, ctl.ParseError);
                // The list may be null or empty. Only the first improbable name is shown on the
                // control and the status bar.
                if ((imprNameList != null) && (0 < imprNameList.Count))
                {
                    string error = StatusFormatter.Default.PersonNameImprobableError(null, ctl.PersonName, imprNameList[0]);
                    ctl.SetImprobableNameError(imprNameList[0], error);
                    FtmStatusMessage msg = new FtmStatusMessage(FtmStatusType.Warning, "Name", error, ctl);
                    OnStatusUpdate(msg);
                }
            }
        }

        /// <summary>
        /// Handle parse error
        /// </summary>
        /// <param name="name"></param>
        /// <param name="err"></param>
        /// <param name="control"></param>
        public void BirthDateParseError(IPersonName name, DateParseError err, Control control)
        {
            // A null name is passed on to the formatter as a null string.
            string error = StatusFormatter.Default.PersonFactDateError((name == null) ? null : name.ToString(), GlobalStrings.Birth, err);

            // show on status bar
            FtmStatusMessage msg = new FtmStatusMessage(FtmStatusType.Error, "Date", error, control);
            OnStatusUpdate(msg);
        }

        #region EventSubscription for ConnectivityChanged
        /// <summary>
        /// Handles the connectivity change notification
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">connection state changed args</param>
        [EventSubscription("ConnectivityChanged", ThreadOption.UserInterface)]
        public void HandleConnectivityChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            View.ConnectionStateChanged(e.CurrentState);
        }
        #endregion

        #region EventSubscription for UserLoggedIn
        /// <summary>
        /// Handles the login disconnect event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">args containing whether they are logged in or not</param>
        [EventSubscription("UserLoggedIn", ThreadOption.UserInterface)]
        public void HandleLoginStateChanged(object sender, EventArgs<bool> e)
        {
            // Publications raised by this presenter itself are ignored. Only other senders update
            // the view.
            if (sender != this)
            {
                View.LoginStateChanged(e.Data);
            }
        }
        #endregion

        #region EventSubscription for ProgramSettingsChanged
        /// <summary>
        /// Gets called when program settings have been changed and the UI needs to update.
        /// </summary>
        /// <param name="sender">an integer indicating what item in the settings was changed in
        /// the designer instead of using a string (probably faster)</param>
        /// <param name="e">generic event args</param>
        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            View.PreferencesChanged(e.Data);
        }
        #endregion 

        #region EventSubscription for FtmDatabaseOpened
        /// <summary>
        /// Called when an ftm database is opened.
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">the name of the file</param>
        [EventSubscription("FtmDatabaseOpened", Thread = ThreadOption.UserInterface)]
        public void OnFtmDatabaseOpened(object sender, EventArgs<string> e)
        {
            // The null check keeps a pending-free state from matching anything. Clearing the name
            // first makes the People view switch happen only once per new file.
            if (_newProjectFileName != null && e.Data == _newProjectFileName)
            {
                _newProjectFileName = null;
                // When a new project is created, force the tree view to open
                WorkItem.RootWorkItem.Commands["People_View"].Execute();
            }
            // The view is told about every database open, not just new projects.
            View.FtmDatabaseOpened();
        }
        #endregion

        #region ImportModule Methods

        #region "Merge Files"

        /// <summary>
        /// Occurs when a download completes and we must display the merge dialog.
        /// </summary>
        /// <param name="fileToImport">the file to import</param>
        internal void MergeFile(string fileToImport)
        {
            // publish event, which plan control subscribes to
            if (MergeFileFromTreeDownload != null) MergeFileFromTreeDownload(this, new EventArgs<string>(fileToImport));
        }
        #endregion

        #region "Browse for new file"
        /// <summary>
        /// Occurs when a new tree view should be opened.
        /// </summary>
        /// <param name="sender">object sending the event</param>
        /// <param name="e">the event</param>
        [CommandHandler("CreateNewDatabase")]
        public void OnOpenNewTreeView(object sender, System.EventArgs e)
        {
            // The Plan view is shown first so the panel is visible before its new-tree page opens.
            WorkItem.RootWorkItem.Commands["Plan_View"].Execute();
            View.OpenNewTreeView();
        }
        public void OpenNewTreeView()
        {
            View.OpenNewTreeView();
        }

        /// <summary>
        /// Occurs when a new tree view should be opened.
        /// </summary>
        /// <param name="sender">object sending the event</param>
        /// <param name="e">the event</param>
        [CommandHandler("ImportNewDatabase")]
        public void OnOpenImportView(object sender, System.EventArgs e)
        {
            // get cancellable value
            bool c = (e is EventArgs<bool>) ? ((EventArgs<bool>)e).Data : true;

            // The cancellable flag is taken from EventArgs<bool> when the command carries one. Any
            // other argument type defaults to cancellable.
            WorkItem.RootWorkItem.Commands["Plan_View"].Execute();
            View.OpenImportView(c);
        }
        /// <summary>
        /// Same as the ImportNewDatabase command with the import marked cancellable.
        /// </summary>
        public void OpenImportView()
        {
            WorkItem.RootWorkItem.Commands["Plan_View"].Execute();
            View.OpenImportView(true);
        }

        /// <summary>
        /// Occurs when a new tree view should be opened.
        /// </summary>
        /// <param name="sender">object sending the event</param>
        /// <param name="e">the event</param>
        [CommandHandler("DownloadNewDatabase")]
        public void OnOpenDownloadView(object sender, System.EventArgs e)
        {
            WorkItem.RootWorkItem.Commands["Plan_View"].Execute();
            View.OpenDownloadView();
        }

        /// <summary>
        /// Occurs when a new tree view should be opened.
        /// </summary>
        /// <param name="sender">object sending the event</param>
        /// <param name="e">the event</param>
        [CommandHandler("DownloadFamilySearch")]
        public void OnOpenFamilySearchView(object sender, System.EventArgs e)
        {
            WorkItem.RootWorkItem.Commands["Plan_View"].Execute();
            View.OpenFamilySearchView();
        }
        #endregion

        #region "Close FTM database"


        /// <summary>
        /// Occurs when ftm database is closed.
        /// </summary>
        /// <param name="sender">the object calling this function</param>
        /// <param name="e">no event args</param>
        [CommandHandler("CloseFtmDatabase")]
        public void OnCloseFtmDatabase(object sender, System.EventArgs e)
        {
            View.FtmDatabaseClosed();
        }
        #endregion


        /// <summary>
        /// Called to open the Gedz viewer
        /// </summary>
        public void OpenGedzView()
        {
            View.OpenGedzView();
        }


        /// <summary>
        /// Imports a file.
        /// </summary>
        /// <param name="fileToImport">file to import</param>
        /// <param name="fileToSave">file to save to after import</param>
        internal void ImportFile(string fileToImport, string fileToSave, LinkedUnlinkedAction linkAction = LinkedUnlinkedAction.Unlinked,
            FtmSyncState syncState = null)
        {
            // always instrument 
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 0, "App.ImportFile");

            // don't use database from current project
            WorkItem.RootWorkItem.Commands["CloseFtmDatabase"].Execute();

            // save sync state in case it fails for deletion because the user clicks on the Cancel (X) button.
            _lastSyncState = syncState;

            // The extension is compared in lower case, so ".XML" also takes this branch. This
            // branch reads syncState.TreeId, so syncState must be non-null for XML files.
            if (Path.GetExtension(fileToImport).ToLower() == ".xml")
            {
                // always use modern UI
                SyncImportController import = new SyncImportController(syncState.TreeId, fileToImport, fileToSave, WorkItem.Services.Get<ISyncService>(true) as SyncManager,
                   WorkItem.Services.Get<ILocatorService>(true),
                   /* action */ linkAction, syncState);

                import.ImportCancelled += form_ImportCancelled;
                import.ImportCompleted += OnImportCompleted;
                import.ImportFailed += form_ImportFailed;

                // run import
                import.RunImport();
            }
            else
            {
                // unhook import dialog to eliminate crashes on cancel
                ImportDialog dlg = new ImportDialog(fileToImport, fileToSave);
                {
                    // The owner is the panel's form, so CenterParent centres the dialog over the
                    // main window.
                    dlg.StartPosition = FormStartPosition.CenterParent;
                    dlg.Owner = ((Control)View).FindForm();
                }

                // Handlers are attached before RunImport so events raised during the run are
                // caught.
                dlg.ImportCancelled += form_ImportCancelled;
                dlg.ImportCompleted += OnImportCompleted;
                dlg.ImportFailed += form_ImportFailed;
                dlg.FormClosed += OnImportDialogClose;

                // run import
                dlg.RunImport();
            }
        }


        /// <summary>
        /// Delete the Global Sync State Entry.  This may have to insert/delete it from the AppData table.
        /// Call this with a NULL value to force it to read from the current FTM file
        /// </summary>
        /// <param name="syncState">the Sync State to find</param>
        /// <param name="deleteFile">true to delete the file if it exists, false otherwise</param>
        internal void DeleteGlobalSyncStateEntry(FtmSyncState syncState, bool deleteFile = true)
        {
            // A null state does nothing at all.
            if (syncState != null)
            {
                // Every exception is swallowed. Cleanup is best effort and the caller never learns
                // it failed.
                try
                {
                    // The path is read before the project entry is removed.
                    string downloadPath = syncState.DownloadFile;

                    SyncProjects projectManager = new SyncProjects(true, false);
                    FtmSyncState stateToDelete = projectManager.FindProject(syncState.TreeId);
                    // A missing project entry is not an error. The download file is still deleted.
                    if (stateToDelete != null)
                    {
                        projectManager.RemoveProject(stateToDelete);
                        projectManager.SaveChanges();
                    }

                    // The file is deleted only when asked, when the path is non-empty, and when
                    // the file exists.
                    if (deleteFile && !string.IsNullOrEmpty(downloadPath) && File.Exists(downloadPath))
                        File.Delete(downloadPath);
                }
                catch (Exception)
                {
                }
            }
        }


        /// <summary>
        /// Update the sync state and delete the download file.
        /// </summary>
        /// <param name="syncState">State to update.  Only information relevent to the download will be
        ///     modified to avoid potential race conditions during the merge.</param>
        internal void UpdateSyncStateAndFile(FtmSyncState syncState)
        {
            if (syncState != null)
            {
                try
                {
                    string downloadPath = syncState.DownloadFile;

                    // Only IsSyncing and TaskType are reset. The rest of the stored state is left
                    // as other code may be merging it.
                    SyncProjects projectManager = new SyncProjects(false, false);
                    FtmSyncState stateToUpdate = projectManager.FindProject(syncState.TreeId);
                    if (stateToUpdate != null)
                    {
                        stateToUpdate.IsSyncing = false;
                        stateToUpdate.TaskType = SyncType.None;
                        projectManager.SaveChanges();
                    }

                    // Unlike DeleteGlobalSyncStateEntry, the download file is always deleted here
                    // when it exists.
                    if (!string.IsNullOrEmpty(downloadPath) && File.Exists(downloadPath))
                        File.Delete(downloadPath);
                }
                catch (Exception)
                {
                }
            }
        }


        /// <summary>
        /// Called when import has failed. Clean up the mess.
        /// </summary>
        /// <param name="sender">object sending it</param>
        /// <param name="e">FTM exception supplied</param>
        private void form_ImportFailed(object sender, EventArgs<string> e)
        {
            // Cleanup runs before the throw, so the sync entry and download are removed even
            // though the handler ends in an exception.
            ImportFailedCancelled(sender);

            throw new Exception(e.Data);
        }

        /// <summary>
        /// Called when import has been cancelled by clicking on the X at the upper corner. Clean up the mess.
        /// </summary>
        /// <param name="sender">object sending it</param>
        /// <param name="e">no args</param>
        private void form_ImportCancelled(object sender, System.EventArgs e)
        {
            ImportFailedCancelled(sender);
        }

        /// <summary>
        /// Shared by cancel and failure. It uses the state saved by the most recent ImportFile
        /// call.
        /// </summary>
        private void ImportFailedCancelled(object sender)
        {
            // Delete the failed/abandoned entry
            DeleteGlobalSyncStateEntry(_lastSyncState, true);

            // get as much memory as we can since the file is known to be locked for single access
            System.GC.Collect();

            // clear all forms
            View.ClearForms();
        }

        /// <summary>
        /// Occurs when the import has been done.
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">no event args</param>
        private void OnImportCompleted(object sender, System.EventArgs e)
        {
            // get as much memory as we can since the file is known to be locked for single access
            System.GC.Collect();

            // Only the two known import senders are handled. Completion from any other sender is
            // ignored.
            if (sender is ImportDialog)
            {
                ImportDialog dlg = sender as ImportDialog;
                // The dialog is hidden before the new file is opened and the forms are cleared.
                dlg.Hide();

                // open the newly created file from the dialog file name.  Standard imports also pass in the same
                // filename that was opened in.  Exclusive access depends on the value.
                OpenNewFile(dlg.FileName, dontCheckExclusiveAccess: false);

                // Generate the thumbnails
                ((FTM.Data.DataManager)WorkItem.Services.Get<TaldaTor.Shared.Interfaces.IDataService>()).NextDB.GenerateAllMediaThumbnailsThreaded();

                // clear all forms
                View.ClearForms();
            }
            else if (sender is SyncImportController)
            {
                var ctrl = sender as SyncImportController;

                if (ctrl != null)
                {
                    // open the newly created file from the dialog file name
                    OpenNewFile(ctrl.FileName, false);

                    // Generate the thumbnails
                    ((FTM.Data.DataManager)WorkItem.Services.Get<TaldaTor.Shared.Interfaces.IDataService>()).NextDB.GenerateAllMediaThumbnailsThreaded();

                    // clear all forms
                    View.ClearForms();
                }
            }
        }


        /// <summary>
        /// Closes the current ftm database and releases the lock.
        /// </summary>
        internal void CloseFtmDatabase()
        {
            WorkItem.RootWorkItem.Commands["CloseFtmDatabase"].Execute();
        }


        /// <summary>
        /// Opens a new file.
        /// </summary>
        /// <param name="fileName">file to open</param>
        /// <param name="dontCheckExclusiveAccess">Using the exclusive access is preferred.  This disables for the case where
        ///     merging is handled by an import routine.</param>
        internal void OpenNewFile(string fileName, bool dontCheckExclusiveAccess = false)
        {
            // publish event, which plan control subscribes to
            if (OpenFtmFile != null)
            {
                // The name is recorded only when there is a subscriber. With none, nothing is
                // opened and no view switch is pending.
                _newProjectFileName = fileName;
                // Item2 carries the flag that skips the exclusive access check.
                OpenFtmFile(this, new EventArgs<Tuple<string, bool>>(new Tuple<string, bool>(_newProjectFileName, dontCheckExclusiveAccess)));
            }
        }

        /// <summary>
        /// Occurs when Import Dialog is closed
        /// </summary>
        /// <param name="e">event arguments</param>
        private void OnImportDialogClose(object sender, FormClosedEventArgs e)
        {
        }
        #endregion

        #region "Create New Ftm Project"
        /// <summary>
        /// Create a new FTM project.
        /// </summary>
        /// <param name="filePath">file path</param>
        /// <param name="forceCreate">if true, force creation of the file over another one</param>
        /// <param name="name">name of the start person</param>
        /// <param name="sex">sex of the start person</param>
        /// <param name="birthDate">birth date of the start person</param>
        /// <param name="birthPlace">birth place of the start person</param>
        /// <param name="placeName">a formatted version of the place name, editable by user.  This is our best effort
        /// based on the input format and what the current UI formatting is.  This may be the same as birthPlace so don't
        /// use it as a check.  If the user enters the display in the same format, then it may be the same.</param>
        /// <param name="fatherName">father name if not NULL</param>
        /// <param name="motherName">mother name if not NULL</param>
        /// <returns>true if the file was created, false otherwise.</returns>
        internal bool CreateNewProject(string filePath, bool forceCreate, IPersonName name, Sex sex,
            IDate birthDate, string birthPlace, IPlaceName placeName, IPersonName fatherName, IPersonName motherName,
            Dictionary<FactTypeID, string> yFixes, Dictionary<FactTypeID, string> fFixes, Dictionary<FactTypeID, string> mFixes)
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 0, "App.NewFile");

            // if the file exists, ask if they want to overwrite
            if (File.Exists(filePath))
            {
                // The current database is closed before the delete, since the target may be the
                // open project.
                if (forceCreate)
                {
                    // don't use database from current project
                    WorkItem.RootWorkItem.Commands["CloseFtmDatabase"].Execute();
                    File.Delete(filePath);
                }
                else
                {
                    // An existing file without forceCreate is left untouched and nothing is
                    // created.
                    return false;
                }
            }

            // create the file
            WorkItem.RootWorkItem.Commands["CloseFtmDatabase"].Execute();
            // The current project is closed again so no database is open while the new one is
            // built.
            var dbProvider = DbProviderFactory.Default.CreateStorageProvider(filePath);
            // If storage creation fails, nothing is written and the method returns false below.
            if (dbProvider.Create())
            {
                // create the wrapper
                IFtmDatabaseNext context = DbProviderFactory.Default.CreateDataProvider(dbProvider, true);
                IDbManagersProvider managers = (IDbManagersProvider)context;
                ImportDbWrapper wrapper = new ImportDbWrapper(context);

                // create start person and persist to database
                using (IDQTransaction tran = context.BeginTransaction())
                {
                    // Start person. name must be non-null because its Text is read directly.
                    var s = managers.DbPersonManager.CreatePerson();

                    var f = wrapper.CreatePreferredFact(s, FactTypeID.Name, name.Text);
                    s.SetFactPreferred(f);

                    // Format "D" stores the numeric enum value as text; a member with value 1 is
                    // stored as "1".
                    f = wrapper.CreatePreferredFact(s, FactTypeID.Gender, sex.ToString("D"));
                    s.SetFactPreferred(f);

                    // A birth fact is added only when a date or a place is given. An empty place
                    // string counts as none.
                    if (birthDate != null || !string.IsNullOrEmpty(birthPlace))
                    {
                        f = wrapper.CreatePreferredFact(s, FactTypeID.Birth, null);
                        // The cast requires the concrete Date type behind IDate.
                        if (birthDate != null) f.Date = ((Date)birthDate).EncodeDate();
                        if (!string.IsNullOrEmpty(birthPlace))
                        {
                            // try to locate the birthplace in the database.
                            wrapper.CreateOrGetPlace(f, birthPlace, placeName);
                        }

                        // save the fact
                        wrapper.Save(f);
                        // The fact is marked preferred only after it has been saved.
                        s.SetFactPreferred(f);
                    }

                    // create a fix for these guys
                    if (yFixes != null)
                    {
                        // A null dictionary adds nothing. Each key becomes one preferred fact on
                        // the start person.
                        CreateAutoFixes(wrapper, s, yFixes);
                    }

                    // see if we have a father and/or mother
                    IDbPerson dbFather = null;
                    // A father is created only when a name is given. His gender is always Male.
                    if (fatherName != null)
                    {
                        dbFather = managers.DbPersonManager.CreatePerson();
                        f = wrapper.CreatePreferredFact(dbFather, FactTypeID.Name, fatherName.Text);
                        dbFather.SetFactPreferred(f);

                        f = wrapper.CreatePreferredFact(dbFather, FactTypeID.Gender, Sex.Male.ToString("D"));
                        dbFather.SetFactPreferred(f);

                        if (fFixes != null)
                        {
                            CreateAutoFixes(wrapper, dbFather, fFixes);
                        }
                    }

                    IDbPerson dbMother = null;
                    // A mother is created only when a name is given. Her gender is always Female.
                    if (motherName != null)
                    {
                        dbMother = managers.DbPersonManager.CreatePerson();
                        f = wrapper.CreatePreferredFact(dbMother, FactTypeID.Name, motherName.Text);
                        dbMother.SetFactPreferred(f);

                        f = wrapper.CreatePreferredFact(dbMother, FactTypeID.Gender, Sex.Female.ToString("D"));
                        dbMother.SetFactPreferred(f);

                        if (mFixes != null)
                        {
                            CreateAutoFixes(wrapper, dbMother, mFixes);
                        }
                    }

                    // create family
                    IDbRelationship rel = null;
                    // With both parents, one relationship links them. It is saved before each
                    // parent stores it as preferred.
                    if (dbFather != null && dbMother != null)
                    {
                        rel = managers.DbRelationshipManager.CreateRelationship(dbFather, dbMother);
                        rel.Status = 1;
                        managers.DbRelationshipManager.SaveObject(rel);
                        dbFather.PreferredRelationship = rel;
                        managers.DbPersonManager.SaveObject(dbFather);
                        dbMother.PreferredRelationship = rel;
                        managers.DbPersonManager.SaveObject(dbMother);
                    }
                    else if (dbFather != null)
                    {
                        // A single parent still gets a family, with a null partner side. The
                        // status is not set in this case.
                        rel = managers.DbRelationshipManager.CreateRelationship(dbFather, null);
                        dbFather.PreferredRelationship = rel;
                        managers.DbPersonManager.SaveObject(dbFather);
                    }
                    else if (dbMother != null)
                    {
                        rel = managers.DbRelationshipManager.CreateRelationship(null, dbMother);
                        dbMother.PreferredRelationship = rel;
                        managers.DbPersonManager.SaveObject(dbMother);
                    }

                    // relate the start person to the family
                    if (rel != null)
                    {
                        // The start person becomes a child of the family only when at least one
                        // parent was given.
                        IDbChildRelationship crel = rel.CreateChildRelationship(s);
                        s.PreferredChildRelationship = crel;

                        // The person and the child link are saved inside the same transaction,
                        // which is committed below.
                        s.Save();
                        managers.DbChildRelationshipManager.SaveObject(crel);
                    }

                    // save
                    tran.Commit();
                }

                // finished with wrapper and provider
                dbProvider.Close();
                // References are dropped after Close so the new file is not held open when it is
                // reopened.
                wrapper = null;
                context = null;
                dbProvider = null;

                // open the newly created file
                OpenNewFile(filePath, false);

                // clear all forms
                View.ClearForms();

                // True only after the file was created, filled, committed and handed off for
                // opening.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Creates the auto-fix facts for a person.
        /// </summary>
        /// <param name="wrapper">helper wrapper</param>
        /// <param name="person">person to create the fixes for</param>
        /// <param name="fixes">the fixes</param>
        private void CreateAutoFixes(ImportDbWrapper wrapper, IDbPerson person, Dictionary<FactTypeID, string> fixes)
        {
            IDbFact fact;
            // Each fact type appears once because the keys are unique. An empty dictionary creates
            // nothing.
            foreach (FactTypeID factTypeId in fixes.Keys)
            {
                fact = wrapper.CreatePreferredFact(person, factTypeId, fixes[factTypeId]);
                person.SetFactPreferred(fact);
            }
        }
        #endregion

        #region "Open Ftm Project"
        /// <summary>
        /// Occurs when ftm file must be opened.
        /// </summary>
        /// <param name="filePath">path to the ftm file</param>
        internal void DoOpenFtmFile(string filePath)
        {
            // publish event, which plan control subscribes to
            if (OpenFtmFile != null) OpenFtmFile(this, new EventArgs<Tuple<string, bool>>(new Tuple<string, bool>(filePath, false)));
        }
        #endregion

        #region "Delete Ftm Project"
        /// <summary>
        /// Occurs when Ftm file must be deleted.
        /// </summary>
        /// <param name="filePath">path to the delete file</param>
        internal void DoDeleteFtmFile(string filePath)
        {
            // publish event, which plan control subscribes to
            if (DeleteFtmFile != null) DeleteFtmFile(this, new EventArgs<string>(filePath));
        }
        #endregion

        #region "Restore Ftm Backup"

        /// <summary>
        /// Occurs when Ftm file backup must be restored.
        /// </summary>
        /// <param name="filePath">path to the backup file</param>
        internal void DoRestoreFtmBackupFile(string filePath)
        {
            // always use the state variable to ensure sequential operation
            WorkItem.RootWorkItem.State["RestoreFileName"] = filePath;
            // The file name goes into shared state before the command runs, because the command
            // takes no arguments.
            WorkItem.RootWorkItem.Commands["RestoreFtmDatabase"].Execute();
        }
        #endregion

        [EventSubscription("DownloadFromFenbera", ThreadOption.UserInterface)]
        public void HandleDownloadFromFenbera(object sender, System.EventArgs e)
        {
            ((IPlanNewProjectPanel)View).DownloadFromFenbera();
        }

        internal void NavigateToOnlineTree(long treeID)
        {
            // Without a connection, the no-internet dialog is shown and no endpoint is looked up.
            if (WorkItem.Services.Get<IConnectionManager>().ConnectionState == ConnectionState.Connected)
            {
                ILocatorService locationService = WorkItem.RootWorkItem.Services.Get<ILocatorService>(true);
                if (locationService != null)
                {
                    // The tree id goes in as its 8 raw bytes from BitConverter, in machine byte
                    // order.
                    FTM.Services.Endpoint endPoint = locationService.GetEndpoint(Location.OnlineTree, BitConverter.GetBytes(treeID));
                    // A missing or empty endpoint location opens nothing.
                    if ((endPoint != null) && !string.IsNullOrEmpty(endPoint.Location))
                    {
                        Utils.OpenUrlInBrowser(endPoint.Location);
                    }
                }
            }
            else
            {
                CustomMessageBox.ShowUnifiedNoInternetDialog();
            }
        }

        /// <summary>
        /// With no sync running, the answer is true and no prompt is shown.
        /// </summary>
        internal bool CanNewProjectBeCreatedNow()
        {
            bool canCreateNewProjectNow = true;

            // If we are syncing, return true if the user chooses Stop & Open
            var workingSyncService = WorkItem.Services.Get<IWorkingSyncService>();
            if (workingSyncService.IsSyncing == true)
            {
                // Index 1 (Continue Uploading) is the default button.
                var mb = CustomMessageBox.CreateMessageBox(GlobalStrings.CreatingFTMTree,
                    GlobalStrings.CancelUploading_Message, GlobalStrings.CancelUploading_DetailedMessage, MessageBoxImage.Exclamation,
                    new[]
                    {
                        new CustomMessageBox.ButtonInfo(GlobalStrings.StopAndOpen, new Action<CustomMessageBox>(async msgDlg =>
                        {
                            // change cursors etc
                            var oldCursor = Mouse.OverrideCursor;
                            // Buttons are disabled and closing is blocked until the cancel
                            // finishes, so the dialog cannot close mid-cancel.
                            msgDlg.Cursor = System.Windows.Input.Cursors.Wait;
                            msgDlg.EnableButtonsAndPreventClosing(false);

                            await workingSyncService.CancelSync();

                            msgDlg.Close();
                        })),
                        new CustomMessageBox.ButtonInfo(GlobalStrings.ContinueUploading, null)
                    }, 1
                );

                // Fenbera download uploading.  Need to cancel or cancelsync
                // if it is available also.
                using (new CustomMessageBoxClosers(mb, act => workingSyncService.OnSyncEnd += act, act => workingSyncService.OnSyncEnd -= act))
                {
                    // The closers hook OnSyncEnd, so the dialog closes by itself if the upload
                    // ends. Only a click on Stop and Open (index 0) allows creation. A close with
                    // no click yields null, is treated as 1, and returns false.
                    mb.ShowDialog();
                }

                // cancelling will leave a database in a bad state.  They must recover
                canCreateNewProjectNow = (mb.ClickedButtonIndex ?? 1) == 0;
            }

            return canCreateNewProjectNow;
        }
        #endregion // methods
    }
}
