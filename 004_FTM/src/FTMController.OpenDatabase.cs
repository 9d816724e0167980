/*
 * Opens a tree database file and wires it into the running application. OpenFtmDatabase closes any
 * tree already open and, after a restore, applies the options stored in a backup.ini beside the
 * file. It converts older file formats, carrying sync mappings across, then opens the storage,
 * builds the data interface and DataManager, registers them as services, and notifies the tree
 * vault and copilot controllers. Each kind of failure has its own handler that reports it and
 * releases the storage; one SQLite error runs FixFile and retries the whole open. ValidateTree
 * rejects trees with too few persons or facts, UpdateFile runs a format converter, and the event
 * handlers open the startup tree, report access-denied errors and forward person selection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Security.Principal;
using System.Windows.Forms;
using System.Windows.Threading;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.SmartClient;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Configuration;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.WinForms;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using FTM.Copilot;
using FTM.Data;
using FTM.Data.Commands;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Converters;
using FTM.Research;
using FTM.Sources;
using FTM.TreeVault;
using FTM.UI.Common.Services;
using FTM.UI.CustomMessageBoxes;
using FTM.Import;
using FTM.Shared;
using FTM.Shared.Commands;
using FTM.Shared.Controls;
using FTM.Shared.ExceptionNotifyee;
using FTM.Shared.Instrumentation;
using FTM.Shared.Interfaces;
using FTM.Shared.Services;
using static FTM.Shared.Utils;
using FTM.Sync;
using FTM.Sync.Data;
using FTM.Sync.Manager;
using FTM.Sync.Shared;
using FTM.Shared.TreeVault;
using System.ServiceModel;
using Microsoft.VisualBasic.Devices;
using System.Windows.Controls;

namespace FTM
{
    public partial class FTMController : Microsoft.Practices.SmartClient.Library.WorkItemController, IMsgLoopProcessor
    {
        /// <summary>
        /// The flags steer the open: fromRestoreController enables backup.ini processing unless
        /// isAReopen is set, dontCheckExclusiveAccess skips CheckFileOpened and is passed on to the
        /// storage Open call, and relinkTreeName is kept only when it names this same file. The
        /// remaining flags are forwarded to OnOpenFtmDatabase and the copilot controller.
        /// </summary>
        void OpenFtmDatabase(
            string ftmFilename,
            bool fromRestoreController = false,
            bool isAReopen = false,
            bool dontCheckExclusiveAccess = false,
            bool openWithoutSyncValidation = false,
            string relinkTreeName = null,
            bool restoredFromTreeVault = false,
            bool restoredFromFenbera = false)
        {
            // Becomes true only at the very end of the successful open path. After the loop it
            // decides whether the failure instrumentation event is fired.
            var _opened = false;

            // Set only by the FtmDbException handler, after FixFile reports a repair. Every other
            // path leaves it false, so the loop normally runs a single pass.
            bool repeat = false;
            do
            {
                // Cleared at the start of each pass, so a retry happens again only if that pass
                // asks for one.
                repeat = false;

                // The watcher is fetched on every pass and suspended for the whole attempt. The
                // outer finally resumes it, even when the body returns, continues or rethrows.
                var existenceFileWatcher = this.WorkItem.RootWorkItem.Services.Get<IExistenceOriginalFileWatcher>();
                // suspend watching because I am going to create files in this folder
                if (existenceFileWatcher != null)
                {
                    existenceFileWatcher.Suspend(true);
                }
                try
                {
                    // The field holds the name only while this attempt runs; the inner finally
                    // resets it to an empty string on every exit.
                    _ftmFileName = ftmFilename;

                    // The main panel is hidden and the wait cursor shown during the open. The
                    // inner finally restores both on every path, including the early returns.
                    FTMForm.Instance.Cursor = Cursors.WaitCursor;
                    FTMForm.Instance._mainPanel.Visible = false;
                    // A relink name for a different file is dropped. For example, relinkTreeName
                    // "A.ftm" while opening "B.ftm" becomes null, so this open no longer counts as
                    // a relink when the first flag passed to OnOpenFtmDatabase is computed.
                    if (!string.IsNullOrEmpty(relinkTreeName) && _ftmFileName != relinkTreeName)
                    {
                        relinkTreeName = null;
                    }

                    // Any tree still held open is closed before files are touched or new storage
                    // is created.
                    if (_dbStorage != null)
                    {
                        CloseFtmDatabase(false);
                    }

                    // Stays Guid.Empty unless sync mappings are restored from a backup or migrated
                    // from an old sync database. In those cases a fresh Guid is generated here and
                    // later handed to OnOpenFtmDatabase.
                    Guid oldUniqueId = Guid.Empty;

                    bool willRestore = true;

                    // Path of a sync mappings file copied in from a backup. The conversion and
                    // migration steps below prefer it over SyncManager.OldProjectDatabaseName.
                    string synchDataFile = null;

                    // The shared tree path is set before the restore and conversion steps. Every
                    // error handler below clears it again.
                    FTM.Shared.FileUtils.FtmTreeDataFilePath = _ftmFileName;
                    // Reset on each attempt; only the restore options branch below sets it back to
                    // true.
                    FTM.Shared.Settings.Default.SyncNeedstoBeRestored = false;
                    // When true, the sync tables are removed from the file before the storage is
                    // opened.
                    bool notRestoreSync = false;

                    // Backup options are processed only on the first open after a restore, never
                    // on a reopen.
                    if (fromRestoreController && !isAReopen)
                    {
                        // Check bakcup file restore options

                        var backUpDir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(ftmFilename), $"{System.IO.Path.GetFileNameWithoutExtension(ftmFilename)} Media");
                        // The backup folder sits next to the tree file and is named after it. For
                        // example, C:\Trees\Smith.ftm gives C:\Trees\Smith Media\backup.ini.
                        var backUpIniFilePath = System.IO.Path.Combine(backUpDir, "backup.ini");
                        if (System.IO.File.Exists(backUpIniFilePath))
                        {
                            var backUpIni = new BackupIniProperties();
                            // The dialog appears only when the ini file was read and includes at
                            // least one optional part. A read failure shows a warning further down
                            // and the open continues.
                            bool success = backUpIni.Read(backUpIniFilePath);
                            if (success && (backUpIni.IncludeHistoricalFacts || backUpIni.IncludeSync || backUpIni.IncludeWebFavorites))
                            {
                                using (var dlg = new RestoreOptionsDialog(backUpIni))
                                {
                                    // When the splash form is showing it owns the dialog, and the
                                    // call is marshalled through Invoke if this code runs off the
                                    // splash form's thread.
                                    if (FTMApplication.splashForm.Visible)
                                    {
                                        if (FTMApplication.splashForm.InvokeRequired)
                                        {
                                            FTMApplication.splashForm.Invoke(new Action(() =>
                                            {
                                                dlg.ShowDialog(FTMApplication.splashForm);
                                            }));
                                        }
                                        else
                                        {
                                            dlg.ShowDialog(FTMApplication.splashForm);
                                        }
                                    }
                                    else
                                    {
                                        dlg.ShowDialog();
                                    }

                                    // Each restore step that fails adds a message here instead of
                                    // aborting, so the other selected parts are still attempted.
                                    List<string> errMessages = new List<string>();
                                    // When the user confirms, the historical facts, web favorites
                                    // and sync parts are restored independently, each one only if
                                    // the user selected it and the backup holds it.
                                    if (dlg.DialogResult == DialogResult.OK)
                                    {
                                        // Historical Facts
                                        if (dlg.RestoreHistoricalFacts && !string.IsNullOrEmpty(backUpIni.HistoricalFactsFile) && File.Exists(backUpIni.HistoricalFactsFile))
                                        {
                                            try
                                            {
                                                // The backed-up historical facts file replaces the
                                                // one at the fact service path; the third argument
                                                // allows overwriting.
                                                File.Copy(backUpIni.HistoricalFactsFile, TaldaTor.Shared.FactServiceAgent._historicalFactsPath, true);
                                            }
                                            catch (Exception)
                                            {
                                                errMessages.Add(FTM.Shared.GlobalStrings.RestoreErrorHistoricalFacts);
                                            }
                                        }
                                        // Web Favorites
                                        if (dlg.RestoreWebFavorites && backUpIni.WebFavoritesList != null && backUpIni.WebFavoritesList.Count > 0)
                                        {
                                            try
                                            {
                                                // The backup holds the favorites as key/value pairs.
                                                // Each pair becomes a FavoriteSite, and the dialog's
                                                // append choice is passed along with the list.
                                                List<FTM.Research.FavoriteSite> favs = new List<FTM.Research.FavoriteSite>(backUpIni.WebFavoritesList.Count);
                                                foreach (var item in backUpIni.WebFavoritesList)
                                                {
                                                    favs.Add(new FTM.Research.FavoriteSite(item.Key, item.Value));
                                                }
                                                FTM.Research.Properties.Settings.Default.SetPersonalFavoriteSites(favs, dlg.WebFavoritesAppend);
                                            }
                                            catch (Exception)
                                            {
                                                errMessages.Add(FTM.Shared.GlobalStrings.RestoreErrorWebFavorites);
                                            }
                                        }
                                        // Synchronization
                                        if (dlg.RestoreSync)
                                        {
                                            if (!string.IsNullOrEmpty(backUpIni.SyncMappingsFile) && File.Exists(backUpIni.SyncMappingsFile))
                                            {
                                                // The new Guid is generated before the copy. It is
                                                // given to UpdateForSyncFilesRestore and also
                                                // reaches OnOpenFtmDatabase, even if the copy below
                                                // fails.
                                                oldUniqueId = Guid.NewGuid();
                                                try
                                                {
                                                    var syncMappingsPath = FTM.Shared.FileUtils.GetSyncMappingsDbFilePath(null);
                                                    FTM.Shared.FileUtils.Copy(backUpIni.SyncMappingsFile, syncMappingsPath);
                                                    // When the restored mappings cannot be updated for
                                                    // the new id, the copied file is deleted again and a
                                                    // sync error is recorded. Otherwise the sync restore
                                                    // is flagged as pending.
                                                    if (SyncManager.UpdateForSyncFilesRestore(syncMappingsPath, oldUniqueId))
                                                    {
                                                        FTM.Shared.Settings.Default.SyncNeedstoBeRestored = true;
                                                    }
                                                    else
                                                    {
                                                        File.Delete(syncMappingsPath);
                                                        errMessages.Add(FTM.Shared.GlobalStrings.RestoreErrorSyncFiles);
                                                    }
                                                    // Assigned even when the copy was just deleted; the
                                                    // later users check File.Exists before reading it.
                                                    synchDataFile = syncMappingsPath;
                                                }
                                                catch (Exception)
                                                {
                                                    errMessages.Add(FTM.Shared.GlobalStrings.RestoreErrorSyncFiles);
                                                }
                                            }
                                            else
                                            {
                                                // The user asked for sync but the backup has no
                                                // mappings file. The restore is still flagged as
                                                // needed.
                                                FTM.Shared.Settings.Default.SyncNeedstoBeRestored = true;
                                            }
                                        }
                                        else
                                        {
                                            // Declining sync causes the sync tables to be stripped
                                            // from the file before it is opened.
                                            notRestoreSync = true;
                                        }
                                    }
                                    else if (!dlg.RestoreSync)
                                    {
                                        // recreate or remove sync mappings
                                        notRestoreSync = true;
                                    }
                                }

                                // The extracted historical facts and sync files are deleted
                                // whether or not they were restored, once the dialog is disposed.
                                if (!string.IsNullOrEmpty(backUpIni.HistoricalFactsFile))
                                    FTM.Shared.FileUtils.Delete(backUpIni.HistoricalFactsFile);
                                if (!string.IsNullOrEmpty(backUpIni.SyncMappingsFile))
                                    FTM.Shared.FileUtils.Delete(backUpIni.SyncMappingsFile);
                            }
                            else if (!success)
                            {
                                // An unreadable backup.ini only produces a warning; the tree is
                                // still opened.
                                var messageBoxService = WorkItem.Services.Get<IFTMMessageBoxService>();
                                CustomMessageBoxHelper.CreateAlert(messageBoxService, FTM.Shared.GlobalStrings.ProductName, FTM.Shared.GlobalStrings.RestoreErrorReadBackupOptions, MessageBoxService.Image.Warning)
                                    .ShowDialog();
                            }

                            // Delete bacup file
                            FTM.Shared.FileUtils.Delete(backUpIniFilePath);
                            {// Delete extra files
                                // Numbered leftovers are removed in sequence until the first
                                // missing number. For example, if backup(1).ini and backup(3).ini
                                // exist but backup(2).ini does not, i=1 deletes the first, i=2
                                // finds nothing and stops, and backup(3).ini stays.
                                var ext = FTM.Shared.FileUtils.GetExtension(backUpIniFilePath);
                                // Builds a format pattern from the path. For backup.ini with
                                // extension ".ini" this gives "...\backup({0}).ini".
                                var bakName = backUpIniFilePath.Substring(0, backUpIniFilePath.Length - ext.Length) + "({0})" + ext;
                                int i = 1;
                                while (true)
                                {
                                    backUpIniFilePath = string.Format(bakName, i++);
                                    if (!File.Exists(backUpIniFilePath))
                                        break;

                                    FTM.Shared.FileUtils.Delete(backUpIniFilePath);
                                }
                            }
                        }

                        // A .DS_Store file in the media folder is removed whether or not a
                        // backup.ini was found.
                        var dsStoreFilePath = System.IO.Path.Combine(backUpDir, ".DS_Store");
                        if(File.Exists(dsStoreFilePath))
                        {
                            FTM.Shared.FileUtils.Delete(dsStoreFilePath);
                        }
                    }

                    // Reported to the copilot controller after a successful open.
                    bool convertedFromPrevFileFormat = false;
                    try
                    {
                        if (!dontCheckExclusiveAccess)
                        {
                            // Skipped when the caller asks not to check exclusive access.
                            // Exceptions thrown here fall into the handlers below.
                            CheckFileOpened(ftmFilename);
                        }

                        // The factory is chosen from the file's own format. Comparing its
                        // descriptor with the default factory's decides between converting,
                        // refusing, or opening directly.
                        var factory = DbProviderFactory.GetFactoryForFile(ftmFilename);
                        FileDescriptor fileDescriptor = factory.GetFileDescriptor(ftmFilename);
                        string actualAdditionalMediaFile = ftmFilename;

                        UpdateFileFormatViewModel tag = new UpdateFileFormatViewModel();
                        tag.Filename = ftmFilename;

                        // An older format is converted first. Before that, any sync mappings kept
                        // for the old project id are moved into place.
                        if (fileDescriptor < DbProviderFactory.Default.FileDescriptor)
                        {
                            // convert old project database to new project database
                            // if necessary restore sync.mappings and sync.db or (migrate sync database: old version sync.db file => sync.mappings file) 
                            var oldProjectId = factory.GetProjectID(ftmFilename);
                            // An empty project id means there are no sync mappings to carry over,
                            // so the copy is skipped.
                            if (!oldProjectId.Equals(Guid.Empty))
                            {
                                FtmSyncState state = null;
                                string newProjectDbFile = FTM.Shared.FileUtils.GetSyncMappingsDbFilePath(ftmFilename);

                                // A mappings file restored from backup wins. Otherwise the old
                                // per-project sync database name is used.
                                var syncMappingsFile = !string.IsNullOrEmpty(synchDataFile) ? synchDataFile : SyncManager.OldProjectDatabaseName(oldProjectId);
                                // The copy is skipped when the source and destination are the same
                                // path (compared case-insensitively) or when the source does not
                                // exist, so a file is never copied onto itself.
                                if (!newProjectDbFile.Equals(syncMappingsFile, StringComparison.InvariantCultureIgnoreCase)
                                    && File.Exists(syncMappingsFile))
                                {
                                    // restore old project database sync mappings backup
                                    FTM.Shared.FileUtils.Copy(syncMappingsFile, newProjectDbFile);
                                    // The copied database is encrypted. The project's state is
                                    // then looked up in one SyncProjects instance and written back
                                    // through a second one created with different constructor
                                    // flags.
                                    SyncDbUtil.EncryptDatabase(newProjectDbFile);
                                    using (var projects = new SyncProjects(true, true))
                                    {
                                        state = projects.FindProject(oldProjectId);
                                    }
                                    if (state != null)
                                    {
                                        using (var projects = new SyncProjects(true, false))
                                        {
                                            projects.UpdateProject(state);

                                        }
                                    }
                                }
                            }

                            // TryConvert receives tag and may fill it; later steps read the file
                            // name, media directories and sync flags from it. A false result
                            // returns at once: the finally blocks still restore the UI and resume
                            // the watcher, but the failure event after the loop is not fired.
                            if (!ConvertManager.TryConvert(tag, fileDescriptor, ftmFilename, fromRestoreController))
                            {
                                // Do not open the file if the conversion has been cancelled.
                                return;
                            }
                            convertedFromPrevFileFormat = true;
                        }
                        else if (fileDescriptor > DbProviderFactory.Default.FileDescriptor)
                        {
                            // file is newer
                            MessageBox.Show(Properties.Resources.ErrorFileNewerMessage, Properties.Resources.ErrorFileNewerTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // A file from a newer format is refused after the warning. This early
                            // return likewise skips the failure event.
                            FTMForm.Instance._mainPanel.Visible = true;
                            FTMForm.Instance.Cursor = Cursors.Default;
                            return;
                        }

                        if (notRestoreSync)
                        {
                            // Runs after any conversion, so the sync tables are removed from the
                            // file in the current format.
                            FTM.Sync.Manager.SyncManager.RemoveSyncTables(ftmFilename);
                        }

                        // open storage
                        factory = DbProviderFactory.Default;
                        // Storage is always created by the default factory for tag.Filename, the
                        // name held in the view model passed to the conversion.
                        _dbStorage = factory.CreateStorageProvider(tag.Filename);
                        // If Open returns false, nothing else is set up, _opened stays false, and
                        // the failure event fires after the loop.
                        if (_dbStorage.Open(dontCheckExclusiveAccess))
                        {
                            // create interface
                            _dbInterface = factory.CreateDataProvider(_dbStorage);
                            // Transactions on the data interface are built through
                            // CommandTransaction.FactoryMethod.
                            _dbInterface.TransactionCommandCreator = CommandTransaction.FactoryMethod;
                            // create manager
                            _dbManager = new DataManager(
                                _dbInterface,
                                () =>
                                {
                                    var df = DbProviderFactory.Default;
                                    // The delegate gives DataManager a way to build a separate
                                    // read-only fast data provider on the same file. It captures
                                    // the default factory and tag.
                                    FTM.Data.DB.IFtmFileDatabase storage = factory.CreateReadonlyFastStorageProvider(tag.Filename);
                                    return factory.CreateDataProvider(storage);
                                }
                            );

                            // The tree vault gets the manager before validation. If ValidateTree
                            // throws, the FileFormatException handler disposes the manager and
                            // closes the storage.
                            _treeVaultController.SetDbManager(_dbManager);
                            _treeVaultController.SetRelinkedTreeName(relinkTreeName);

                            // Throws FileFormatException for a tree with too few persons or facts.
                            // That handler then shows either the old-format message or the
                            // cannot-open dialog.
                            ValidateTree();

                            // provide
                            WorkItem.RootWorkItem.Services.Add<IFtmDatabaseNext>(_dbInterface);
                            // Exceptions raised inside NextDB are reported to WindowsLog, which
                            // also receives the file name and the assembly version's
                            // MinorRevision.
                            _dbManager.NextDB.SetExceptionNotifyee(WindowsLog.Instance);
                            WindowsLog.FileName = tag.Filename;
                            WindowsLog.FtmVersion = Assembly.GetExecutingAssembly().GetName().Version.MinorRevision.ToString();
                            // Project settings read and write through the newly opened database.
                            ProjectSettingsProvider.DataProvider = _dbManager.NextDB;
                            // Access-denied errors from the manager are turned into an error
                            // status message by _dbManager_AccessDenied.
                            _dbManager.AccessDenied += new EventHandler<AccessDeniedEventArgs>(_dbManager_AccessDenied);
                            
                            WorkItem.Services.Add<IDataService>(_dbManager);

                            // The current project and its project id are published in shared
                            // settings for other components.
                            FTM.Shared.Settings.Default.CurrentProject = tag.Filename;
                            FTM.Shared.FileUtils.FtmProjectId = _dbManager.Settings.ProjectID;
                            try
                            {
                                // The media directory is created only when the tree holds at least
                                // one media item. Any failure here is ignored so that it cannot
                                // block the open.
                                if (_dbManager.NextDB.DbMediaFileManager.MediaCount > 0)
                                {
                                    string path = _dbManager.MediaDirectory;
                                    if (!System.IO.Directory.Exists(path))
                                    {
                                        System.IO.Directory.CreateDirectory(path);
                                    }
                                }
                            }
                            catch { }
                            // Media paths are rewritten only when the conversion supplied both
                            // source and destination directories and the file's version is below
                            // this constant. For example, src "C:\Old Media" and dst "C:\New
                            // Media" turn "C:\Old Media\a.jpg" into "C:\New Media\a.jpg".
                            const int youngestModifyDatabaseVersion = 20130717;
                            if (tag.srcMediaDirectory != null && tag.dstMediaDirectory != null && fileDescriptor.FileVersion < youngestModifyDatabaseVersion)
                            {
                                foreach (var m in _dbManager.Media.GetAll())
                                {
                                    if (m.Filename.Contains(tag.srcMediaDirectory))
                                    {
                                        m.Filename = m.Filename.Replace(tag.srcMediaDirectory, tag.dstMediaDirectory);
                                    }
                                }
                            }

                            // Set through tag during conversion. It moves an old sync database
                            // beside the tree as its sync mappings file.
                            if (tag.migrateSyncDb)
                            {
                                // migrate old sync database into the sync mappings file
                                FtmSyncState state = null;
                                var projectId = _dbManager.Settings.ProjectID;
                                var newProjectDbFile = FTM.Shared.FileUtils.GetSyncMappingsDbFilePath(ftmFilename);
                                // The source is chosen the same way as during conversion: a
                                // restored mappings file first, else the old per-project database
                                // name.
                                var oldProjectDbFile = !string.IsNullOrEmpty(synchDataFile) ? synchDataFile : SyncManager.OldProjectDatabaseName(projectId);
                                if (!newProjectDbFile.Equals(oldProjectDbFile, StringComparison.InvariantCultureIgnoreCase) && File.Exists(oldProjectDbFile))
                                {
                                    using (var projects = new SyncProjects(true, true))
                                    {
                                        state = projects.FindProject(projectId);
                                    }
                                    // If the project is not registered in SyncProjects, its state
                                    // is read straight from the old file. Read errors are ignored
                                    // and leave state null.
                                    if (state == null)
                                    {
                                        try
                                        {
                                            state = SyncManager.GetCurrentState(oldProjectDbFile, false);
                                        }
                                        catch { }
                                    }
                                    // The move happens only for a usable state: a non-empty SyncId
                                    // and a positive TreeId. The file is then hidden and
                                    // encrypted, a fresh Guid is generated for OnOpenFtmDatabase,
                                    // and the project entry is removed from SyncProjects.
                                    if (state != null && state.SyncId != Guid.Empty && state.TreeId > 0)
                                    {
                                        oldUniqueId = Guid.NewGuid();
                                        FTM.Shared.FileUtils.Move(oldProjectDbFile, newProjectDbFile);
                                        FTM.Shared.FileUtils.SetFileToHidden(newProjectDbFile);
                                        SyncDbUtil.EncryptDatabase(newProjectDbFile);
                                        using (var projects = new SyncProjects(true, true))
                                        {
                                            state = projects.FindProject(projectId);
                                            if (state != null)
                                                projects.RemoveProject(state);
                                        }
                                    }
                                }
                            }
                            else if (tag.copyRenameSyncDb && !string.Equals(actualAdditionalMediaFile, ftmFilename, StringComparison.OrdinalIgnoreCase))
                            {
                                // Moves a sync mappings file from the path for one tree name to
                                // the path for the opened file.
                                var syncDbFilePath = FTM.Shared.FileUtils.GetSyncMappingsDbFilePath(actualAdditionalMediaFile);
                                if (System.IO.File.Exists(syncDbFilePath))
                                {
                                    var newSyncDbFilePath = FTM.Shared.FileUtils.GetSyncMappingsDbFilePath(ftmFilename);
                                    FTM.Shared.FtmSyncState state = null;
                                    var projectId = _dbManager.Settings.ProjectID;
                                    using (var projects = new SyncProjects(true, true))
                                    {
                                        state = projects.FindProject(projectId);
                                    }

                                    
                                    // The copy overwrites any existing target and the source is
                                    // deleted afterwards, so exactly one mappings file remains, at
                                    // the new path.
                                    System.IO.File.Copy(syncDbFilePath, newSyncDbFilePath, true);
                                    System.IO.File.Delete(syncDbFilePath);

                                }
                            }


                            // The first flag is true if any restore-like condition holds: opened
                            // from the restore controller, migrated sync, restored from the tree
                            // vault, or a kept relink name. For example, opening "A.ftm" with
                            // relinkTreeName "A.ftm" sets it without any restore.
                            OnOpenFtmDatabase(
                               fromRestoreController | !willRestore | tag.migrateSyncDb | restoredFromTreeVault | !string.IsNullOrEmpty(relinkTreeName),
                               isAReopen,
                               oldUniqueId,
                               openWithoutSyncValidation,
                               restoredFromFenbera);

                            // The restore flag must reach the tree vault before
                            // InitTreeVaultForDocument runs.
                            _treeVaultController.SetFromRestoreController(fromRestoreController);
                            _treeVaultController.InitTreeVaultForDocument(true, false);
                            if (_coPilotController != null)
                            {
                                // Only the presence of these root State keys matters; their values
                                // are never read, only compared with null.
                                var state = WorkItem.RootWorkItem.State;
                                var openNewTree = state["OpenNewTree"] != null;
                                var openImportedTree = state["OpenImportedTree"] != null;
                                var openTreeFromFS = state["OpenTreeFromFS"] != null;
                                _coPilotController.OnAfterFtmDatabaseOpened(
                                    openNewTree,
                                    openImportedTree,
                                    fromRestoreController,
                                    convertedFromPrevFileFormat,
                                    restoredFromTreeVault,
                                    restoredFromFenbera,
                                    importedFromFs: openTreeFromFS);
                            }

                            // done! file is opened
                            _opened = true;
                        }
                    }
                    catch (FtmDbUpdateException e)
                    {
                        // Update failures show the file name and the converter's message. The
                        // storage is closed, but the manager is not disposed on this path.
                        FTM.Shared.FileUtils.FtmTreeDataFilePath = string.Empty;
                        var messageBoxService = WorkItem.Services.Get<IFTMMessageBoxService>();
                        CustomMessageBoxHelper.CreateAlert(
                            messageBoxService,
                            FTM.Shared.GlobalStrings.ProductName,
                            string.Format(FTM.Shared.GlobalStrings.FailedToUpdateFile, Path.GetFileName(ftmFilename), e.Message),
                            MessageBoxService.Image.Failure).ShowDialog();
                        if (_dbStorage != null)
                        {
                            _dbStorage.Close();
                            _dbStorage = null;
                        }
                    }
                    catch (SecurityException)
                    {
                        FTM.Shared.FileUtils.FtmTreeDataFilePath = string.Empty;
                        // The warning is owned by the splash form while it is visible, otherwise
                        // by the main form's active control.
                        MessageBox.Show(FTMApplication.splashForm.Visible ? FTMApplication.splashForm : FTMForm.Instance.ActiveControl,
                            string.Format(FTM.Shared.GlobalStrings.FailedToUpdateFile, Path.GetFileName(ftmFilename), string.Format(FTM.Shared.GlobalStrings.NoWritePermissions, ftmFilename)),
                            FTM.Shared.GlobalStrings.ProductName,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        if (_dbStorage != null)
                        {
                            _dbStorage.Close();
                            _dbStorage = null;
                        }
                    }
                    catch (FTM.Data.NextDB.Converters.DiscFullException)
                    {
                        FTM.Shared.FileUtils.FtmTreeDataFilePath = string.Empty;
                        MessageBox.Show(FTMApplication.splashForm.Visible ? FTMApplication.splashForm : FTMForm.Instance.ActiveControl,
                            string.Format(FTM.Shared.GlobalStrings.FailedToUpdateFile, Path.GetFileName(ftmFilename), string.Format(FTM.Shared.GlobalStrings.NotEnoughSpace, ftmFilename)),
                            FTM.Shared.GlobalStrings.ProductName,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        // A full disk leaves a partly built manager, so the manager is disposed
                        // before the storage is closed.
                        DisposeDBManager();
                        if (_dbStorage != null)
                        {
                            _dbStorage.Close();
                            _dbStorage = null;
                        }
                    }
                    catch (FTM.Data.DB.FtmDbException ex)
                    {
                        // Each cleanup step is wrapped separately, so a failure while disposing
                        // does not prevent the storage from being closed and cleared.
                        try
                        {
                            DisposeDBManager();
                        }
                        catch { }
                        // Marks the session as not shut down normally.
                        FTMApplication.NormalShutdown = false;
                        try
                        {
                            _dbStorage?.Close();
                        }
                        catch { }
                        finally
                        {
                            _dbStorage = null;
                        }

                        // Stays null unless the inner SQLite result code equals WM_SETREDRAW cast
                        // to SQLiteErrorCode. In that case it holds what FixFile returns.
                        bool? isBroken = null;
                        var sqlex = ex.InnerException as System.Data.SQLite.SQLiteException;
                        if (sqlex?.ResultCode == (System.Data.SQLite.SQLiteErrorCode)WM_SETREDRAW)
                        {
                            isBroken = FixFile(ftmFilename);
                        }

                        // A successful repair sets repeat, and continue jumps to the loop
                        // condition after both finally blocks run, so the whole open is tried
                        // again. A null or false result falls through to the error message.
                        if (isBroken ?? false)
                        {
                            // Try again
                            repeat = true;
                            continue;
                        }

                        FTM.Shared.FileUtils.FtmTreeDataFilePath = string.Empty;
                        MessageBox.Show(FTMApplication.splashForm.Visible ? FTMApplication.splashForm : FTMForm.Instance.ActiveControl,
                            string.Format(FTM.Shared.GlobalStrings.FailedToOpenFile, ftmFilename + "\r\n\r\n" + ex.Message),
                            FTM.Shared.GlobalStrings.ProductName,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    catch (System.IO.FileFormatException)
                    {
                        // Reached from ValidateTree, from a missing converter, or from other
                        // format errors. The leading bytes of the file are compared with the
                        // signature of the old database format to choose which message to show.
                        DisposeDBManager();
                        FTM.Shared.FileUtils.FtmTreeDataFilePath = string.Empty;
                        if (_dbStorage != null)
                        {
                            _dbStorage.Close();
                            _dbStorage = null;
                        }
                        try
                        {
                            // check old database name
                            using (var stream = File.Open(ftmFilename, FileMode.Open, FileAccess.Read))
                            {
                                byte[] oldDatabaseHeader = new byte[]{
                                    0x00, 0x00, 0x00, 0x00, 0x0A, // old FTM database header
                                    0x46, 0x54, 0x4D, 0x61, 0x6B, 0x65, 0x72, 0x20
                                    //'F', 'T', 'M', 'a', 'k', 'e', 'r', ' '
                                };
                                // j counts matching bytes and the loop stops at the first
                                // mismatch. ReadByte returns -1 at end of stream, which never
                                // equals a byte value, so a short file counts as a mismatch.
                                int j = 0;
                                for (; j < oldDatabaseHeader.Length; j++)
                                {
                                    if (stream.ReadByte() != oldDatabaseHeader[j])
                                        break;
                                }
                                // All bytes matched, so the file is the old format and gets its
                                // own message. Anything else shows the generic cannot-open dialog.
                                if (j == oldDatabaseHeader.Length)
                                {
                                    MessageBox.Show(FTM.Shared.GlobalStrings.CannotOpenOldFtmFiles, FTM.Shared.GlobalStrings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }
                                else
                                {
                                    using (var openTreeError = new CannotOpenTree())
                                    {
                                        openTreeError.ShowDialog();
                                    }
                                }
                                stream.Close();
                            }
                        }
                        catch
                        {
                            // If the file cannot even be read for the check, the generic
                            // cannot-open dialog is shown.
                            using (var openTreeError = new CannotOpenTree())
                            {
                                openTreeError.ShowDialog();
                            }
                        }
                    }
                    catch (FileNotFoundException)
                    {
                        FTM.Shared.FileUtils.FtmTreeDataFilePath = string.Empty;
                        // The dialog's owner handle is the splash form if visible, else the active
                        // control, else the main form.
                        CustomMessageBoxHelper.CreateStandardDialog(
                            WorkItem.Services.Get<IFTMMessageBoxService>(),
                            FTM.Shared.GlobalStrings.CannotOpenTreeFileTitle,
                            string.Format(FTM.Shared.GlobalStrings.CannotOpenTreeFileMessage, ftmFilename),
                            FTM.Shared.GlobalStrings.CannotOpenTreeFileDescription,
                            MessageBoxService.Image.Failure,
                            FTMApplication.splashForm.Visible ? FTMApplication.splashForm.Handle : (FTMForm.Instance.ActiveControl?.Handle ?? FTMForm.Instance.Handle)).ShowDialog();

                    }
                    catch (IOException)
                    {
                        FTM.Shared.FileUtils.FtmTreeDataFilePath = string.Empty;
                        // On a reopen the exception is rethrown to the caller. A sibling catch
                        // (Exception) does not catch it, but the finally blocks still run, and the
                        // failure event is skipped.
                        if (!isAReopen)
                        {
                            MessageBox.Show(string.Format(FTM.Shared.GlobalStrings.FailedToOpenFile, Path.GetFileName(ftmFilename) + "\r\n" + FTM.Shared.GlobalStrings.FileInUse), FTM.Shared.GlobalStrings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            FTM.Shared.FileUtils.FtmTreeDataFilePath = string.Empty;
                        }
                        else
                        {
                            throw;
                        }
                    }
                    catch (FTM.Data.NextDB.Converters.FileConverterIntegrityCheckFailedException)
                    {
                        // Integrity-check failures only release the manager and storage here; no
                        // message is shown by this handler.
                        DisposeDBManager();
                        FTM.Shared.FileUtils.FtmTreeDataFilePath = string.Empty;
                        if (_dbStorage != null)
                        {
                            _dbStorage.Close();
                            _dbStorage = null;
                        }
                    }
                    catch (Exception)
                    {
                        // Any other exception is cleaned up with guarded steps and rethrown. This
                        // leaves the method without firing the failure event.
                        FTM.Shared.FileUtils.FtmTreeDataFilePath = string.Empty;
                        try
                        {
                            DisposeDBManager();
                        }
                        catch { }
                        try
                        {
                            _dbStorage?.Close();
                        }
                        catch { }
                        finally
                        {
                            _dbStorage = null;
                        }
                        throw;
                    }

                    finally
                    {
                        // Runs on every exit from the attempt, including return, continue and
                        // rethrow.
                        FTMForm.Instance._mainPanel.Visible = true;
                        FTMForm.Instance.Cursor = Cursors.Default;
                        _ftmFileName = "";
                    }
                }
                finally
                {
                    if (existenceFileWatcher != null)
                    {
                        existenceFileWatcher.Resume();
                    }
                }
            }
            while (repeat);

            // Fires only when the loop ends normally without opening the file. The source comes
            // from root State and defaults to AppFileSourceFailedSource.Fenbera when the key is
            // missing or holds another type.
            if (!_opened)
            {
                // File has not been opened. Thus fire a instrumentation event about it
                var source = WorkItem.RootWorkItem.State["AppFileSourceFailedSource"] as AppFileSourceFailedSource? ?? AppFileSourceFailedSource.Fenbera;
                InstrumentationTracer.TraceEvent(
                    TraceEventType.Error,
                    13,
                    "App.FileSourceFailed",
                    new Dictionary<string, object> { { "source", source }, { "name", ftmFilename } });
            }
        }

        /// <summary>
        /// Requires at least one person and at least two fact objects. With a null anywhere in the
        /// chain the lifted comparison is false, so nothing is thrown; for example, a null
        /// DbPersonManager passes the first check.
        /// </summary>
        void ValidateTree()
        {
            if (_dbManager?.NextDB?.DbPersonManager?.PersonCount < 1)
                throw new System.IO.FileFormatException(GlobalStrings.IllegalPersonsCount);
            if (_dbManager?.NextDB?.DbFactManager?.ObjectsCount < 2)
                throw new System.IO.FileFormatException(GlobalStrings.IllegalFactsCount);
        }

        /// <summary>
        /// Only records the flag on the tree vault controller.
        /// </summary>
        [EventSubscription("TV2WelcomeWizardScheduled", ThreadOption.UserInterface)]
        public void OnTV2WelcomeWizardScheduled(object sender, EventArgs eventArgs)
        {
            _treeVaultController.TV2WelcomeWizardScheduled = true;
        }

        /// <summary>
        /// Opens the startup tree (with its relink name) through the same handler File &gt; Open
        /// uses, then starts the tree vault. The tree vault gets its splash-closed call only if a
        /// tree is open. Exceptions from the tree vault are swallowed so that the copilot
        /// controller is still notified.
        /// </summary>
        [EventSubscription("SplashScreenClosed", ThreadOption.UserInterface)]
        public void OnSplashScreenClosed(object sender, EventArgs eventArgs)
        {
            // The tree named at start (kept in State by FTMApplication.AfterShellCreated) opens as
            // File > Open opens a tree, once the main window is up.
            var startupProject = WorkItem.RootWorkItem.State["StartupProject"] as string;
            if (!string.IsNullOrEmpty(startupProject))
                OnOpenFtmFile(this, new OpenFtmFileEventArgs(startupProject, false, WorkItem.RootWorkItem.State["StartupProjectRelink"] as string));

            try
            {
                _treeVaultController.OnStartFtm();

                if (_dbManager != null)
                {
                    _treeVaultController.OnSplashScreenClosed();
                }
            }
            catch (Exception) { }
            if (_coPilotController != null)
            {
                _coPilotController.OnSplashScreenClosed();
            }
        }

        /// <summary>
        /// An empty or null filename does nothing. Otherwise a converter from the file's descriptor
        /// to the default one is used, and fixBeforeUpdate selects Fix instead of AskBackupNotify.
        /// A missing converter's FileFormatException is caught below and wrapped as well.
        /// </summary>
        void UpdateFile(string filename, string syncFilename, bool fixBeforeUpdate)
        {
            try
            {
                if (!string.IsNullOrEmpty(filename))
                {
                    FileConverter converter = DbProviderFactory.GetConverter(DbProviderFactory.GetFactoryForFile(filename).GetFileDescriptor(filename), DbProviderFactory.Default.FileDescriptor);
                    if (converter == null)
                    {
                        throw new System.IO.FileFormatException(string.Format(FTM.Shared.GlobalStrings.NoConverterForFile, filename));
                    }
                    FileConverter.ActionBeforeConvert action = fixBeforeUpdate ? FileConverter.ActionBeforeConvert.Fix : FileConverter.ActionBeforeConvert.AskBackupNotify;
                    converter.SyncFilename = syncFilename;
                    converter.Convert(filename, action);
                }
            }
            catch (FTM.Data.NextDB.Converters.FileConverterIntegrityCheckFailedException)
            {
                // Integrity-check failures pass through unchanged so callers can handle them
                // apart; every other exception is wrapped in FtmDbUpdateException.
                throw;
            }
            catch (Exception e)
            {
                throw new FtmDbUpdateException(FTM.Shared.GlobalStrings.UnableToConvertFile, e);
            }
        }

        /// <summary>
        /// Turns the manager's access-denied error into an error status message carrying the
        /// read-only text and the exception's message.
        /// </summary>
        void _dbManager_AccessDenied(object sender, AccessDeniedEventArgs e)
        {
            StatusChanged.Raise(this, new Shared.EventArgs<FtmStatusMessage>(new FtmStatusMessage(FtmStatusType.Error,
                GlobalStrings.ReadOnly2, e.Exception.Message)));
        }

        /// <summary>
        /// Raises PersonSelected with the person and the force flag, and only when the id resolves
        /// to a person; an unknown id raises nothing.
        /// </summary>
        private void OnPersonSelected(PersonID id, bool force)
        {
            var person = _dbManager.People.Get(id);
            if (person != null)
            {
                PersonSelected.Raise(this, new Shared.EventArgs<Tuple<IPerson, bool>>(
                                    Tuple.Create(person, force)));
            }
        }
    }
}
