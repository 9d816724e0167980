/*
 * Connects a plan panel to the application: it re-raises event-broker notifications (connectivity,
 * program settings, FamilySearch login, database opened) as plain events on the UI thread, and
 * publishes global OpenFtmFile and DeleteFtmFile events. It also downloads a FamilySearch tree
 * behind a modal progress dialog and then asks the application to open the new file. Services come
 * from the injected WorkItem on every access. During a download, flags in the root WorkItem's
 * State mark where the file came from. _lastSelectedFolder carries the last writable folder from
 * one folder pick to the next.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared.Interfaces;
using FTM.Connectivity;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.Controls.ResearchService;
using FTM.Shared.Instrumentation;
using FTM.Shared.Interfaces;
using FTM.Shared.Services;
using FTM.UI.Common;
using FTM.UI.Common.DoubleProgressDialog;
using FTM.UI.Common.Services;
using FTM.UI.CustomMessageBoxes;
using User = FTM.Services.FamilySearch.FsUser;
using FormsHelpNavigator = System.Windows.Forms.HelpNavigator;
using IMessageBoxService = FTM.Shared.Services.IMessageBoxService;
using MessageBox = System.Windows.MessageBox;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using DialogResult = System.Windows.Forms.DialogResult;
using Settings = FTM.Shared.Settings;
using Utils = FTM.Shared.Utils;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.FamilySearchPanel
{
    public class FamilySearchPanelService : IFamilySearchPanelService
    {
        /// <summary>
        /// Last folder that passed the write test in OpenFileBrowserDialog; null means the next
        /// browse starts at Settings.Default.ProjectFolder.
        /// </summary>
        string _lastSelectedFolder;

        /// <summary>
        /// Injected by CompositeUI; every service lookup below goes through it, so it must be set
        /// before any other member is used.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem { private get; set; }

        /// <summary>
        /// Resolved on each access rather than cached, so it reflects whatever service the WorkItem
        /// currently holds.
        /// </summary>
        public IFamilySearchServices FamilySearchServices => WorkItem.Services.Get<IFamilySearchServices>();

        public event EventHandler<ConnectionStateChangedEventArgs> ConnectivityChanged;

        public event EventHandler<EventArgs<ProgramSettingsInfoChanged.SettingsChanged>> ProgramSettingsChanged;

        /// <summary>
        /// Global scope lets any subscriber in the application receive the (path,
        /// dontCheckExclusiveAccess) pair.
        /// </summary>
        [EventPublication("OpenFtmFile", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<string, bool>>> OpenFtmFile;

        public event EventHandler ClearForms;

        public event EventHandler<EventArgs<bool>> LoginStateChanged;

        public event EventHandler<EventArgs<string>> FtmDatabaseOpened;

        [EventPublication("DeleteFtmFile", PublicationScope.Global)]
        public event EventHandler<EventArgs<(string filePath, bool resetData)>> DeleteFtmFile;

        public bool IsConnected
        {
            get
            {
                // The connection manager is taken from the root WorkItem; if it is not registered,
                // the service reports offline instead of throwing.
                var connection = WorkItem.RootWorkItem.Services.Get<IConnectionManager>();
                if (connection == null)
                {
                    return false;
                }

                return connection.ConnectionState == ConnectionState.Connected;
            }
        }

        public void DoDeleteFtmFile(string filePath)
        {
            // The resetData flag is always true for deletions requested through this method.
            DeleteFtmFile?.Invoke(this, new EventArgs<(string filePath, bool resetData)>((filePath, true)));
        }

        /// <summary>
        /// UserInterface threading makes the handler run on the UI thread, so panel subscribers can
        /// touch controls; the original sender is passed through.
        /// </summary>
        [EventSubscription("ConnectivityChanged", ThreadOption.UserInterface)]
        public void HandleConnectivityChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            ConnectivityChanged?.Invoke(sender, e);
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            // Forgets the remembered folder whenever it differs from the current project folder
            // setting, e.g. last D:\Trees with setting C:\Docs clears it, so the next browse
            // starts at C:\Docs.
            if (_lastSelectedFolder != Settings.Default.ProjectFolder)
            {
                _lastSelectedFolder = null;
            }

            ProgramSettingsChanged?.Invoke(sender, e);
        }

        [EventSubscription("UserLoggedInFS", ThreadOption.UserInterface)]
        public void HandleLoginStateChanged(object sender, EventArgs<bool> e)
        {
            LoginStateChanged?.Invoke(sender, e);
        }

        [EventSubscription("FtmDatabaseOpened", Thread = ThreadOption.UserInterface)]
        public void OnFtmDatabaseOpened(object sender, EventArgs<string> e)
        {
            FtmDatabaseOpened?.Invoke(sender, e);
        }

        /// <summary>
        /// Looks only at the first user returned. result is true only when a tree name could be
        /// derived. Any exception, including a service failure, yields false with three empty
        /// strings.
        /// </summary>
        public async Task<(bool result, string personID, string personName, string path)> GetFamilySearchTreeName()
        {
            try
            {
                var user = (await FamilySearchServices.GetCurrentUserAsync(CancellationToken.None)).Users.FirstOrDefault();
                var treeName = GetTreeNameByUser(user);

                return (!string.IsNullOrEmpty(treeName), user?.PersonId, user?.DisplayName, treeName);
            }
            catch (Exception)
            {
                return (false, string.Empty, string.Empty, string.Empty);
            }
        }

        /// <summary>
        /// Prefers FamilyName, then the last space-separated word of FullName, then of DisplayName;
        /// e.g. FullName "Ann Lee Smith" gives "Smith". A null user or all-empty names give an
        /// empty string.
        /// </summary>
        static string GetTreeNameByUser(User user)
        {
            if (!string.IsNullOrEmpty(user?.FamilyName))
            {
                return user.FamilyName;
            }

            if (!string.IsNullOrEmpty(user?.FullName))
            {
                return user.FullName.Split(' ').LastOrDefault();
            }

            if (!string.IsNullOrEmpty(user?.DisplayName))
            {
                return user.DisplayName.Split(' ').LastOrDefault();
            }

            return string.Empty;
        }

        public async Task<string> GetFSPersonName(string fsId)
        {
            return await FamilySearchServices.GetFSPersonName(fsId);
        }

        public void ShowOkMessageBox(string text, string caption)
        {
            // The helper takes the general IMessageBoxService, so the FTM-specific service is cast
            // to it.
            var messageBoxService = (IMessageBoxService)WorkItem.Services.Get<IFTMMessageBoxService>();
            var msg = CustomMessageBoxHelper.CreateSimpleDialog(messageBoxService, caption, text);
            msg.ShowDialog();
        }

        public bool ShowOkCancelMessageBox(string text, string caption)
        {
            // Uses the standard WPF MessageBox rather than the custom dialog helper; returns true
            // only when OK is pressed.
            var result = MessageBox.Show(text, caption, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
            return result == MessageBoxResult.OK;
        }

        public void DownloadTree(FsTreeDownloadArgs args)
        {
            // One token source is shared by the Cancel button and the download task, and lives
            // only for this call.
            using (var cts = new CancellationTokenSource())
            {
                // Marks FamilySearch as the file source while the download runs; the finally block
                // clears it whatever the outcome.
                WorkItem.RootWorkItem.State["AppFileSourceFailedSource"] = AppFileSourceFailedSource.FamilySearch;

                try
                {
                    // The args are filled with the services the download needs before it starts.
                    args.FamilySearchServices = FamilySearchServices;
                    args.MessageBoxService = (IMessageBoxService)WorkItem.Services.Get<IFTMMessageBoxService>();
                    args.DataManager = (DataManager)WorkItem.Services.Get<IDataService>();

                    // The total bar counts download stages up to 3, while the inner bar runs from
                    // 0 to 100 within a stage.
                    var progressDlg = new CustomDoubleProgressDialog(GlobalStrings.DownloadProgress_Title)
                    {
                        Image = GlobalResources.FS_logo_win_big.ToBitmapSource(),
                        HeaderText = GlobalStrings.DownloadingDataFromFamilySearch,
                        BoldText2 = GlobalStrings.FTMTree,
                        RegularText2 = FileUtils.GetFileNameWithoutExtension(args.ProjectLocationText),
                        TotalProgressText = GlobalStrings.Progress,
                        TotalProgressMax = 3,
                        IsTotalProgressIndeterminate = false,
                        ProgressMax = 100,
                        IsProgressIndeterminate = false,
                        WindowStartupLocation = WindowStartupLocation.CenterOwner,
                    };

                    // Cancel signals the token that the download observes and relabels the
                    // progress text; it does not close the dialog itself.
                    progressDlg.AddButton(GlobalStrings.Cancel, () =>
                    {
                        cts?.Cancel();
                        progressDlg.ProgressText = GlobalStrings.Cancel;
                    }, CustomButtonAlignment.Left);

                    progressDlg.AddButton(GlobalStrings.ButtonHelp, ShowFSHelp, CustomButtonAlignment.Right);

                    args.Progress = progressDlg;
                    // The download task is started before the dialog is shown, and the dialog then
                    // waits for it.
                    var result = FamilySearchServices.DownloadTree(args, cts.Token);
                    bool validResult;

                    try
                    {
                        // Reading .Result blocks until the dialog finishes. Any exception here is
                        // treated as a failed download rather than escaping to the caller.
                        validResult = progressDlg.ShowDialogAndWaitTask(result).Result;
                    }
                    catch
                    {
                        validResult = false;
                    }

                    // The new file is opened only when the download succeeded and the user did not
                    // press Cancel.
                    if (validResult && !cts.IsCancellationRequested)
                    {
                        // OpenTreeFromFS stays set while the OpenFtmFile handlers run
                        // synchronously, so they can tell the file came from FamilySearch. It is
                        // reset in finally even if opening throws.
                        WorkItem.RootWorkItem.State["OpenTreeFromFS"] = true;
                        try
                        {
                            OpenNewFile(args.ProjectLocationText);
                        }
                        finally
                        {
                            WorkItem.RootWorkItem.State["OpenTreeFromFS"] = null;
                        }

                        // Thumbnail generation runs only if a next database exists after the open.
                        args.DataManager?.NextDB?.GenerateAllMediaThumbnailsThreaded();
                        ClearForms?.Invoke(this, EventArgs.Empty);
                    }
                }
                finally
                {
                    WorkItem.RootWorkItem.State["AppFileSourceFailedSource"] = null;
                }
            }
        }

        void OpenNewFile(string fileName, bool dontCheckExclusiveAccess = false)
        {
            // dontCheckExclusiveAccess defaults to false, so opening normally checks exclusive
            // access.
            OpenFtmFile?.Invoke(this, new EventArgs<Tuple<string, bool>>(new Tuple<string, bool>(fileName, dontCheckExclusiveAccess)));
        }

        void ShowFSHelp()
        {
            HelpUtility.ShowHelp(Utils.GetHelpFilePath(), FormsHelpNavigator.Topic, @"c_Plan\To_create_a_new_tree_from_FamilySearch.htm");
        }

        public string OpenFileBrowserDialog()
        {
            var dlg = new FolderBrowserDialog();
            // Starts at the remembered folder when there is one, otherwise at the project folder
            // setting.
            dlg.SelectedPath = string.IsNullOrEmpty(this._lastSelectedFolder) ? Settings.Default.ProjectFolder : this._lastSelectedFolder;
            // Reopens the dialog until the user picks a folder where a file can be created, or
            // cancels. After an unwritable pick, the dialog restarts at the project folder. Cancel
            // returns null.
            while (dlg.ShowDialog() == DialogResult.OK)
            {
                if (Utils.TestFileCreation(dlg.SelectedPath))
                {
                    this._lastSelectedFolder = dlg.SelectedPath;
                    return dlg.SelectedPath;
                }
                dlg.SelectedPath = Settings.Default.ProjectFolder;
            }

            return null;
        }
    }
}
