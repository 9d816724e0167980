/*
 * Downloads a FamilySearch tree into a new project file and then requests that the file be opened.
 * DownloadTree copies its arguments into fields, builds a progress dialog with Cancel and Help
 * buttons, and waits on GetDownloadTask. That task awaits StartFamilySearchDownload for an export
 * response and root person, reads the result into a project with FSTreesDataReader, and imports it
 * with TreeImporter. The fields are shared between DownloadTree and the asynchronous task, and the
 * token source is created inside that task. Once the dialog closes with a complete result and no
 * cancel, OpenFtmFile and ClearForms are raised.
 */
using System;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using FTM.Data;
using FTM.Services.FamilySearch;
using FTM.Shared;
using FTM.Shared.Controls.ResearchService;
using FTM.Shared.Helpers;
using FTM.Shared.Interfaces;
using FTM.Shared.Services;
using FTM.Sync.Shared;
using FTM.Sync.Shared.API3;
using FTM.Sync.Shared.FS;
using FTM.UI.Common;
using FTM.UI.Common.DoubleProgressDialog;
using FTM.UI.CustomMessageBoxes;
using FormsHelpNavigator = System.Windows.Forms.HelpNavigator;
using IMessageBoxService = FTM.Shared.Services.IMessageBoxService;
using Project = FTM.Sync.Data.Project;
using Utils = FTM.Shared.Utils;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.FamilySearchPanel
{
    public class TreeDownloader
    {
        #region Fields 
        /// <summary>
        /// Created anew by each GetDownloadTask call; CancelDownload and the end of DownloadTree
        /// both read it.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private DataManager _dbManager;
        private IFamilySearchServices _familySearchServices;
        private IMessageBoxService _messageBoxService;

        /// <summary>
        /// Generation counts are copied from the arguments and passed unchanged to
        /// StartFamilySearchDownload.
        /// </summary>
        int _generationsOfDescendantsToInclude;
        int _numberOfAncestorGenerations;
        int _numberOfDescendantGenerations;
        /// <summary>
        /// Reader and importer report to this dialog's Progress. It is set to null when
        /// DownloadTree ends, so ImportTree and CancelDownload depend on running while the dialog
        /// exists.
        /// </summary>
        ICustomDoubleProgressDialog _progressDlg;
        string _projectLocationText;
        string _rootId;

        #endregion Fields

        #region Public functions

        public void DownloadTree(FsTreeDownloadArgs treeDownloaderArgs)
        {
            _familySearchServices = treeDownloaderArgs.FamilySearchServices;
            _messageBoxService = treeDownloaderArgs.MessageBoxService;
            _rootId = treeDownloaderArgs.RootId;
            _numberOfAncestorGenerations = treeDownloaderArgs.NumberOfAncestorGenerations;
            _numberOfDescendantGenerations = treeDownloaderArgs.NumberOfDescendantGenerations;
            _generationsOfDescendantsToInclude = treeDownloaderArgs.GenerationsOfDescendantsToInclude;
            _projectLocationText = treeDownloaderArgs.ProjectLocationText;
            _dbManager = treeDownloaderArgs.DataManager;
            _progressDlg = new CustomDoubleProgressDialog(GlobalStrings.DownloadProgress_Title)
            {
                Image = GlobalResources.FS_logo_win_big.ToBitmapSource(),
                HeaderText = GlobalStrings.DownloadingDataFromFamilySearch,
                BoldText2 = GlobalStrings.FTMTree,
                RegularText2 = FileUtils.GetFileNameWithoutExtension(treeDownloaderArgs.ProjectLocationText),
                TotalProgressText = GlobalStrings.Progress,
                TotalProgressMax = 3,
                IsTotalProgressIndeterminate = false,
                ProgressMax = 100,
                IsProgressIndeterminate = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
            };

            ((ICustomDoubleProgressDialogVM)_progressDlg).AddButton(GlobalStrings.Cancel, CancelDownload, CustomButtonAlignment.Left);
            ((ICustomDoubleProgressDialogVM)_progressDlg).AddButton(GlobalStrings.ButtonHelp, ShowFSHelp, CustomButtonAlignment.Right);

            // GetDownloadTask runs synchronously up to its first await, so
            // _cancellationTokenSource already exists before the dialog shows and before the check
            // after it.
            var result = GetDownloadTask(_progressDlg.Progress);

            bool incompleteResult;
            try
            {
                // A false task result and any exception both count as an incomplete download.
                incompleteResult = !_progressDlg.ShowDialogAndWaitTask(result).Result;
            }
            catch
            {
                incompleteResult = true;
            }

            // Opening the file and generating thumbnails happen only for a complete, uncancelled
            // download.
            if (!incompleteResult && !_cancellationTokenSource.IsCancellationRequested)
            {
                OpenNewFile(treeDownloaderArgs.ProjectLocationText);
                _dbManager?.NextDB?.GenerateAllMediaThumbnailsThreaded();

                ClearForms?.Invoke(this, EventArgs.Empty);
            }

            _progressDlg = null;
        }
        #endregion

        #region Events
        public event EventHandler<EventArgs<Tuple<string, bool>>> OpenFtmFile;
        public event EventHandler ClearForms;
        #endregion Events
        #region Private functions

        /// <summary>
        /// Moves the total bar through stages: 1 after the persons arrive, 2 after reading the
        /// project, and the maximum when import ends. It returns false when no person came back.
        /// Download exceptions are reported and then rethrown.
        /// </summary>
        private async Task<bool> GetDownloadTask(ICustomDoubleProgress progress)
        {
            _cancellationTokenSource = new CancellationTokenSource();
            var cancelToken = _cancellationTokenSource.Token;

            ExportPersonResponse persons;
            string rootPerson;
            try
            {
                var (personsAndSources, rootPersonFound) = await StartFamilySearchDownload(_rootId, _numberOfAncestorGenerations,
                    _numberOfDescendantGenerations,
                    _generationsOfDescendantsToInclude, progress, cancelToken);

                persons = personsAndSources;
                rootPerson = rootPersonFound;
            }
            catch (Exception ex)
            {
                // Cancels first so token consumers stop. An HTTP status on an inner WebException
                // picks the message: 404, 403, 410 and 400 mean the root ID was not found, 429
                // means the servers are busy, and anything else gets the generic message.
                CancelDownload();
                if (ex?.InnerException is WebException webEx && webEx.Response is HttpWebResponse webResp)
                {
                    if (webResp.StatusCode == HttpStatusCode.NotFound ||
                        webResp.StatusCode == HttpStatusCode.Forbidden ||
                        webResp.StatusCode == HttpStatusCode.Gone ||
                        webResp.StatusCode == HttpStatusCode.BadRequest)
                    {
                        ShowErrorMessagePersonNotFound(_rootId);
                    }
                    else if (webResp.StatusCode == (HttpStatusCode)429)
                    {
                        ShowFSServerIsBusyMessage();
                    }
                    else
                    {
                        ShowErrorMessage();
                    }
                }
                else if (!(ex is OperationCanceledException))
                {
                    ShowErrorMessage();
                }
                // Fills the total bar before rethrowing, so the dialog shows the operation as
                // finished.
                progress.TotalProgressValue = progress.TotalProgressMax;

                // Rethrowing faults the task; DownloadTree's catch then treats the download as
                // incomplete.
                throw;
            }

            // A null response and an empty person list both count as zero persons, e.g. Count 0
            // shows the not-found message and returns false.
            if ((persons?.Persons?.Count ?? 0) < 1)
            {
                ShowErrorMessagePersonNotFound(_rootId);
                // The response collections are disposed only where they implement IDisposable.
                progress.TotalProgressValue = progress.TotalProgressMax;

                (persons?.Persons as IDisposable)?.Dispose();
                (persons?.Sources as IDisposable)?.Dispose();
                (persons?.ChildRelations as IDisposable)?.Dispose();
                (persons?.Relations as IDisposable)?.Dispose();
                return false;
            }

            // The inner bar turns indeterminate while the response is read into a project.
            progress.TotalProgressValue = 1;
            progress.IsProgressIndeterminate = true;
            progress.ProgressValue = 0;

            IProvideData fsProvideData = ProvideDataCreator.Create((ExportPersonResponse)persons);
            // The root person ID returned by the download becomes the project's root person.
            fsProvideData.Project.RootPerson = rootPerson;

            var fsReader = new FSTreesDataReader(SchemaType.FamilySearchTrees, progress);
            var project = await fsReader.ReadProjectAsync(fsProvideData, cancelToken);

            // A cancel during reading throws here, faulting the task without any message.
            cancelToken.ThrowIfCancellationRequested();

            progress.TotalProgressValue = 2;
            progress.ProgressValue = 0;
            var fs = await ImportTree(project, cancelToken);

            progress.TotalProgressValue = progress.TotalProgressMax;
            progress.IsProgressIndeterminate = true;
            progress.ProgressValue = 100;

            // The text changes to OpenFile only when the import succeeded and was not cancelled.
            // The method returns true either way once it reaches this point.
            if (fs && !_cancellationTokenSource.IsCancellationRequested)
            {
                progress.ProgressText = GlobalStrings.OpenFile;
            }

            (persons?.Persons as IDisposable)?.Dispose();
            (persons?.Sources as IDisposable)?.Dispose();
            (persons?.ChildRelations as IDisposable)?.Dispose();
            (persons?.Relations as IDisposable)?.Dispose();

            return true;
        }

        private void ShowErrorMessagePersonNotFound(string rootId)
        {
            // The not-found message includes the root ID that was requested.
            var msg = CustomMessageBoxHelper.CreateSimpleDialog(_messageBoxService, string.Format(GlobalStrings.CannotFindFormatter1, rootId), GlobalStrings.FamilySearchIDNotFoundDescr);
            msg.ShowDialog();
        }

        private void ShowErrorMessage()
        {
            var msg = CustomMessageBoxHelper.CreateSimpleDialog(_messageBoxService, GlobalStrings.SafeConnectionFailOnDownloadMessage, GlobalStrings.FamilySearchSafeConnectionFailOnUploadDetailedMessage);
            msg.ShowDialog();
        }

        private void ShowFSServerIsBusyMessage()
        {
            var msg = CustomMessageBoxHelper.CreateSimpleDialog(_messageBoxService, GlobalStrings.FamilySearchServersAreBusyRightNow, GlobalStrings.TheOperationYouAreTryingToPerformCannotBeProcessed);
            msg.ShowDialog();
        }

        private bool ShowIncompleteDownloadDialog()
        {
            var closeButton = MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.ButtonImport);
            var cancelButton = MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.Cancel);

            var result = CustomMessageBoxHelper.CreateStandardDialog(_messageBoxService, GlobalStrings.ProductName, GlobalStrings.IncompleteDownloadFromFamilySearch,
                GlobalStrings.AnErrorOccurredSomePartsOfTheTreeHaveNotBeenDownloaded, FTM.Shared.Services.MessageBoxService.Image.Warning, new[] { cancelButton, closeButton }, cancelButton, cancelButton).ShowDialog();

            return result == 1;
        }

        private async Task<bool> ImportTree(Project project, CancellationToken token)
        {
            // The importer reports to the dialog's progress, so _progressDlg must still be set
            // when this runs.
            var importer = new TreeImporter(_progressDlg.Progress, null);
            var projectLocationDb = _projectLocationText;

            return await importer.ImportFile(project, projectLocationDb, token);
        }

        void CancelDownload()
        {
            // If the task has not created the token source yet, no token is cancelled, but the
            // progress text still changes.
            _cancellationTokenSource?.Cancel();
            ((ICustomDoubleProgress)_progressDlg).ProgressText = GlobalStrings.Cancel;
        }

        private void ShowFSHelp()
        {
            HelpUtility.ShowHelp(Utils.GetHelpFilePath(), FormsHelpNavigator.Topic, @"c_Plan\To_create_a_new_tree_from_FamilySearch.htm");
        }

        /// <summary>
        /// The caller reads Item1 as the export response and Item2 as the root person ID.
        /// </summary>
        private Task<(ExportPersonResponse Item1, string Item2)> StartFamilySearchDownload(string rootId,
            int ancestNumGens, int descendNumGens, int ancestDescendNumGens,
            ICustomDoubleProgress progress, CancellationToken token)
        {
            return null;
        }

        void OpenNewFile(string fileName, bool dontCheckExclusiveAccess = false)
        {
            // Raises the same (path, dontCheckExclusiveAccess) shape as FamilySearchPanelService,
            // with exclusive access checked by default.
            OpenFtmFile?.Invoke(this, new EventArgs<Tuple<string, bool>>(new Tuple<string, bool>(fileName, dontCheckExclusiveAccess)));
        }
        #endregion Private procs
    }
}
