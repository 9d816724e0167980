/*
 * Deletes the selected media records, and optionally their files on disk, after asking the user.
 * Run splits the selection into media whose file exists and the rest. It shows a confirmation
 * dialog on the UI thread only for existing files, then builds a background thread and a progress
 * dialog. The worker thread splits the list again and removes the file-less entries first and the
 * file-backed ones second through the protected DeleteItems, which also adds parent folders left
 * empty and publishes the removal events. _progressDlg, _cts and _skipActualFiles are assigned in
 * Run before the progress dialog is shown, and the worker thread reads them.
 */
using FTM.Data;
using FTM.Data.Commands.CommandCreators;
using FTM.Data.Commands.Media;
using FTM.Media.Views;
using FTM.Shared;
using FTM.Shared.AlbumWalk.Interfaces;
using FTM.UI.Common;
using FTM.Shared.Controls;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DialogResult = System.Windows.Forms.DialogResult;

namespace FTM.Media.Controllers
{

    /// <summary>
    /// DeleteMediaController.
    /// </summary>
    public class DeleteMediaController : Microsoft.Practices.SmartClient.Library.WorkItemController
    {
        #region Private Data Members...
        /// <summary>
        /// Shared between the UI thread and the worker thread; the worker reports progress through
        /// it and completes or closes it via BeginInvoke.
        /// </summary>
        private ProgressDialog _progressDlg;
        /// <summary>
        /// Recreated on each Run after the previous one is disposed; its token goes to
        /// BusinessRules.Media.Delete and is cancelled when the progress dialog raises Canceled.
        /// </summary>
        private CancellationTokenSource _cts;
        /// <summary>
        /// Set on every Run when the user declined deleting the existing files.
        /// </summary>
        private bool _skipActualFiles;

        #endregion // Private Data Members

        #region Event Publications...

        /// <summary> Raised when media has been removed.</summary>
        [EventPublication("MediaRemove", Microsoft.Practices.CompositeUI.EventBroker.PublicationScope.Global)]
        public event EventHandler<MediaEventArgs> MediaRemoved;

        /// <summary> Raised when media folder has been deleted.</summary>
        [EventPublication("MediaFolderDeleted", Microsoft.Practices.CompositeUI.EventBroker.PublicationScope.Global)]
        public event EventHandler<EventArgs> MediaFolderDeleted;

        #endregion // Event Publications

        #region Service Dependencies...

        /// <summary> Gets or sets the data service.</summary>
        [ServiceDependency]
        public IDataService DataService { get; set; }

        /// <summary> Gets or sets the AlbumWalk tap file pool.</summary>
        [ServiceDependency]
        public IAlbumWalkTapFilePool AlbumWalkTapFilePool { get; set; }

        #endregion // Service Dependencies

        #region State Dependencies...

        /// <summary> Gets or sets selected media container.</summary>
        [State("SelectedMediaContainer")]
        public IMediaContainer MediaContainer { get; set; }

        /// <summary> Gets or sets selected media.</summary>
        [State("SelectedMedia")]
        public IList<IMedia> MediaList { get; set; }

        /// <summary> Gets or sets flag that suppress yes-not message box.</summary>
        [State("MediaSupressWarnings")]
        public bool SupressWarnings { get; set; }

        #endregion // State Dependencies...

        #region Public Methods...

        /// <summary> Runs the sequence.</summary>
        public override void Run()
        {
            // Any exception in the sequence is swallowed and Run simply returns.
            try
            {
                //
                // Find all physical files
                //
                var actualList = MediaList.Where(m => !string.IsNullOrEmpty(m.Filename) && File.Exists(m.Filename)).ToList();

                //
                // All thumbnails
                //
                var thumbOnlyList = MediaList.Except(actualList);

                //
                // Show "Delete" dialog
                //
                var dlgResult = DialogResult.No;
                // Whether the user asked for the files themselves to be removed; it stays false
                // when no dialog is shown, for example with SupressWarnings set.
                var dlgDeleteFiles = false;
                // The dialog is needed only when files exist on disk; with only file-less media,
                // or with suppressed warnings, deletion goes ahead without asking.
                if (actualList.Any() && !this.SupressWarnings)
                {
                    // The first open form serves as the main window; when Run is on another
                    // thread, ConfirmMediaDeletion is marshalled onto that form's thread with
                    // Invoke, which blocks until the dialog closes.
                    var mainForm = System.Windows.Forms.Application.OpenForms[0];
                    if (mainForm.InvokeRequired)
                    {
                        var res = mainForm.Invoke(new Func<IList<IMedia>, Tuple<IList<IMedia>, bool, DialogResult>>(ConfirmMediaDeletion), actualList) as Tuple<IList<IMedia>, bool, DialogResult>;
                        dlgDeleteFiles = res.Item2;
                        dlgResult = res.Item3;
                    }
                    else
                    {
                        var res = ConfirmMediaDeletion(actualList);
                        dlgDeleteFiles = res.Item2;
                        dlgResult = res.Item3;
                    }
                }

                //
                // If we have selected something for deletion create a thread doing the actual work
                //
                if (dlgResult == DialogResult.Yes || thumbOnlyList.Any() || (actualList.Any() && this.SupressWarnings))
                {
                    // Example: with two existing files and one file-less item, and the user
                    // answering No, the thread still runs because of the file-less item, but this
                    // flag is true, so only that one record is removed.
                    _skipActualFiles = actualList.Any() && !this.SupressWarnings && dlgResult != DialogResult.Yes;
                    // DeleteItems(object) returns at once on a null argument, so it works only
                    // when started with the boolean delete-files flag; the thread copies the
                    // current UI culture so localized progress strings match.
                    var deleteThread = new Thread(this.DeleteItems)
                    {
                        CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                        IsBackground = true
                    };

                    // The source from a previous Run is disposed before it is replaced, so each
                    // run gets a fresh, uncancelled token.
                    _cts?.Dispose();
                    _cts = new CancellationTokenSource();
                    _progressDlg = new ProgressDialog(GlobalStrings.DeleteMedia, true, 100, true, dlgDeleteFiles, deleteThread, GlobalStrings.DeleteMedia);
                    _progressDlg.CanCancel = true;
                    // Cancelling the dialog cancels _cts; afterwards the worker checks
                    // IsCancelling so that it does not set an OK result.
                    _progressDlg.Canceled += CancelBackup;

                    // ShowDialog is modal, so Run returns only after the dialog has closed.
                    if (_progressDlg.Enabled)
                    {
                        _progressDlg.ShowDialog();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Entry point of the worker thread: the argument is the delete-files flag boxed as object,
        /// and a null argument means nothing is done.
        /// </summary>
        private void DeleteItems(object deleteFilesObj)
        {
            if (deleteFilesObj is null)
                return;

            var deleteFiles = (bool)deleteFilesObj;
            try
            {
                //
                // Divide list in actual media and thumbnails
                //
                IList<IMedia> thumbOnlyList = new List<IMedia>();
                IList<IMedia> actualList = new List<IMedia>();
                _progressDlg.SetText(0, GlobalStrings.Processing);
                _progressDlg.SetRange(0, MediaList.Count);
                // The list is split again with the same file-exists test as Run, advancing the
                // progress bar once per item.
                foreach (var m in MediaList)
                {
                    if (!string.IsNullOrEmpty(m.Filename) && File.Exists(m.Filename))
                    {
                        actualList.Add(m);
                    }
                    else
                    {
                        thumbOnlyList.Add(m);
                    }
                    _progressDlg.Increment(1);
                }

                // When no container is selected, the data service itself is passed as the
                // container.
                var mediaContainer = MediaContainer ?? DataService;

                //
                // Delete thumbnails
                //
                if (thumbOnlyList.Count > 0)
                {
                    // File-less media lose only their records, so the recycle flag is false for
                    // them.
                    DeleteItems(mediaContainer, thumbOnlyList, false);

                }
                //
                // Delete actual files
                //
                if (actualList.Count > 0 && !_skipActualFiles)
                {
                    // The choice made in the dialog is used only when warnings are not suppressed;
                    // otherwise false is passed for the file-backed media too.
                    if (!this.SupressWarnings)
                    {
                        DeleteItems(mediaContainer, actualList, deleteFiles);
                    }
                    else
                    {
                        DeleteItems(mediaContainer, actualList, false);
                    }
                }

                //
                // Complete
                //
                if (!_progressDlg.IsCancelling)
                {
                    // The result is set on the dialog's own thread via BeginInvoke; setting
                    // DialogResult on the modal form closes it and lets Run continue.
                    _progressDlg.BeginInvoke(new System.Windows.Forms.MethodInvoker(() => { _progressDlg.DialogResult = DialogResult.OK; }));
                }
            }
            catch (Exception)
            {
                // On any failure the dialog is still closed on its own thread, so ShowDialog in
                // Run returns.
                _progressDlg.BeginInvoke(new System.Windows.Forms.MethodInvoker(() => { _progressDlg.Close(); }));
            }
        }

        /// <summary>
        /// Shows the delete dialog modally over the first open form, so it has to run on that
        /// form's thread. A Yes answer returns the dialog's file list, its DeleteFiles choice and
        /// Yes; any other answer yields an empty list, false and No.
        /// </summary>
        private Tuple<IList<IMedia>, bool, DialogResult> ConfirmMediaDeletion(IList<IMedia> dialogList)
        {
            using (var deleteDlg = new DeleteFileDialog())
            {
                var mainForm = System.Windows.Forms.Application.OpenForms[0];
                deleteDlg.MediaDirectory = DataService.MediaDirectory;
                deleteDlg.MediaFiles = dialogList;
                deleteDlg.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
                var dlgResult = deleteDlg.ShowDialog(mainForm);
                if (dlgResult == DialogResult.Yes)
                {
                    return Tuple.Create(deleteDlg.MediaFiles, deleteDlg.DeleteFiles, dlgResult);
                }
            }

            return Tuple.Create((IList<IMedia>)(new List<IMedia>()), false, DialogResult.No);
        }

        /// <summary>
        /// Handles the progress dialog's Canceled event by cancelling the running delete through
        /// the shared token.
        /// </summary>
        private void CancelBackup(object sender, EventArgs e)
        {
            _cts?.Cancel();
        }
        #endregion // Public Methods

        #region Protected Methods...

        /// <summary>
        /// Delete items.
        /// </summary>
        /// <param name="mediaContainer">Media container.</param>
        /// <param name="mediaList">
        /// Set of media.
        /// <para> if fact and single object, then removes this media object from fact</para>
        /// <para> if plural media objects, then removes all media objects from fact</para>
        /// <para> if fact and no media, then removes all media objects from fact</para>
        /// <para> if something other than fact, then removes all media from fact and fact</para>
        /// </param>
        /// <param name="recycleItems">Move to recycle bin or delete file.</param>
        protected void DeleteItems(IMediaContainer mediaContainer, IList<IMedia> mediaList, bool recycleItems)
        {
            // Null or empty lists are ignored, so no command is created and no event is raised.
            if (mediaList is null || mediaList.Count <= 0)
                return;

            _progressDlg?.SetText(0, GlobalStrings.Calculating ?? "");
            _progressDlg?.SetRange(0, mediaList.Count);
            // First pass: hash calculation is stopped for media that expose a hash service, and
            // each thumbnail is dropped before the records are deleted.
            foreach (var media in mediaList)
            {
                if (media is IMediaServiceContainer serviceContainer)
                {
                    serviceContainer.GetHashService()
                        ?.DisableCalculation();
                }
                media.Thumbnail = null;
                _progressDlg?.Increment(1);
            }

            _progressDlg?.SetRange(0, mediaList.Count);
            // Everything deleted inside this block, including any added parent folders, happens
            // while the CommandDeleteMedia creator is alive; it is disposed only after the removal
            // events are raised.
            using (MediaCommandCreator.Create<CommandDeleteMedia>(mediaList, mediaContainer, isCombinable:true, showCreationMessage:true))
            {
                (DataService as DataManager)?.NextDB?.SuspendUpdateOperations();
                IList<IMedia> resultList;
                // NextDB updates are suspended for the bulk delete and resumed in the finally
                // block, even when Delete throws.
                try
                {
                    //
                    // Before deleting, calculate all parent folders
                    // whose children are all deleted and delete that folder as well.
                    var currentList = mediaList.ToList();
                    // Only folder parents are candidates; ToList materializes them first, so
                    // adding to mediaList inside the loop does not disturb the enumeration.
                    foreach (var parent in mediaList.Where(b =>
                                                         {
                                                             var parent = b.Parent;
                                                             return parent?.FileType == FileTypeEnum.Folder;
                                                         })
                                                    .Select(b => b.Parent)
                                                    .Distinct()
                                                    .ToList())
                    {
                        // currentList is the snapshot taken before any parent was added, so only
                        // direct parents are checked. Example: for folder F with children A and B,
                        // deleting A and B adds F, while deleting only A leaves F.
                        if (!parent.ChildMedia.Except(currentList)
                                   .Any())
                        {
                            // This adds to the caller's list, so the caller sees the extra folders
                            // afterwards.
                            mediaList.Add(parent);
                        }
                    }

                    // Falls back to CancellationToken.None when no Run has created a token;
                    // OnMediaFileDeleting reports each file to the progress dialog, and the
                    // returned list is what gets published.
                    resultList = BusinessRules.Media.Delete(DataService, mediaContainer, mediaList, AlbumWalkTapFilePool, recycleItems, _cts?.Token ?? CancellationToken.None, this.OnMediaFileDeleting);
                }
                finally
                {
                    (DataService as DataManager)?.NextDB?.ResumeUpdateOperations();
                }

                //
                // Raise event for deletion of ALL media
                //
                OnMediaRemoved(mediaContainer, resultList);
            }
        }

        private void OnMediaFileDeleting(int index, int count, string s)
        {
            // Shows the index through the localized Of format string, followed by the count and
            // the item text, and advances the bar one step per file.
            _progressDlg?.SetText(0, $"{GlobalStrings.Delete} ({string.Format(GlobalStrings.Of, index)} {count}): {s}");
            _progressDlg?.Increment(1);
        }

        private void OnMediaRemoved(IMediaContainer mediaContainer, IList<IMedia> mediaList)
        {
            // MediaFolderDeleted is raised first, and only when a folder is among the removed
            // items; MediaRemoved follows in every case with the full list.
            if (mediaList.Any(m => m.IsFolder))
            {
                MediaFolderDeleted?.Invoke(this, EventArgs.Empty);
            }

            //
            // Raise event for deletion of ALL media
            //
            MediaRemoved?.Invoke(this, new MediaEventArgs(mediaContainer, mediaList));
        }

        #endregion // Protected Methods...
    }
}
