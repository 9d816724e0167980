/*
 * Finds media records whose files are gone, helps the user relocate them, and writes the new
 * locations back. Each WorkItem activation rescans the data service and hands the missing items to
 * the view, or closes the view if there are none. The user can locate files one at a time with the
 * picker (ShowFileDialog) or in bulk with the search manager (FindMediaItems).
 * UpdateMissingMediaTask then applies the checked items. Commands such as MediaPickMedia and
 * MediaCopyFiles are driven through shared WorkItem.State keys: inputs are written first, the
 * command runs, and results are read back from SelectedMediaFiles.
 */
namespace FTM.Media.Views
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Collections.Generic;
    using System.IO;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.SmartClient.Library;

    using TaldaTor.Shared;
    using TaldaTor.Shared.Interfaces;

    using FTM.Media.Controllers;
    using FTM.Shared;
    using FTM.Shared.Controls;

    using MessageBox = System.Windows.Forms.MessageBox;

    public class RestoreMediaDialogPresenter : Presenter<IRestoreMediaDialog>
    {
        #region Private Variables

        /// <summary>
        /// One search manager serves the whole dialog, so a cancel flag set by CancelSearch stops
        /// the FindMediaItems loop that is running.
        /// </summary>
        private SearchManager searchManager;

        /// <summary>
        /// Holds the source for the current update task; each new task replaces it after cancelling
        /// the previous one.
        /// </summary>
        private CancellationTokenSource _updateMissingMediaCancellationToken;
        #endregion

        #region Events

        [EventPublication("MediaChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<MediaEventArgs, bool>>> MediaChanged;
        #endregion

        #region Properties

        /// <summary>
        /// Static, so it keeps the media directory from the most recent FindMissingMedia call.
        /// </summary>
        public static string MediaDirectory { get; private set; }

        [ServiceDependency]
        public IDataService DataService { get; set; }
        #endregion

        #region Constructor
        public RestoreMediaDialogPresenter()
        {
            this.searchManager = new SearchManager();
        }
        #endregion

        #region Override Methods

        /// <summary>
        /// Subscribes before base setup, so every activation of the WorkItem triggers a fresh
        /// missing-media scan; OnTearingDown removes the handler.
        /// </summary>
        public override void OnBuiltUp(string identity)
        {
            this.WorkItem.Activated += this.WorkItem_Activated;

            base.OnBuiltUp(identity);
        }

        public override void OnTearingDown()
        {
            this.WorkItem.Activated -= this.WorkItem_Activated;

            base.OnTearingDown();
        }
        #endregion

        #region Internal Methods

        internal void CloseDialog()
        {
            this.CloseView();
        }

        /// <summary>
        /// Duplicates are removed first, so one file shared by several records yields one entry.
        /// Records with no filename are skipped. A record counts as missing only when File.Exists
        /// is false for its stored path.
        /// </summary>
        internal void FindMissingMedia()
        {
            MediaDirectory = this.DataService.MediaDirectory;

            MissingMediaItemCollection missingMedia = new MissingMediaItemCollection();

            foreach (IMedia media in FTM.Shared.Utils.DeDuplicateMediaList(((IMediaContainer)this.DataService).Media.GetAll(true)))
            {
                if (string.IsNullOrEmpty(media.Filename)) continue;
               
                if (!File.Exists(media.Filename))
                {
                    missingMedia.Add(media);
                }
            }

            // With nothing missing, the user is told so and the dialog closes instead of showing
            // an empty list.
            if (missingMedia.Count > 0)
            {
                this.View.ItemCollection = missingMedia;
            }
            else
            {
                MessageBox.Show(FTM.Media.Properties.Resources.MissingMediaNone
                    , FTM.Media.Properties.Resources.MissingMediaTitle);

                this.CloseDialog();
            }
        }

        /// <summary>
        /// Returns true only when the picker hands back at least one path and the first one exists.
        /// In that case the item is repointed to it.
        /// </summary>
        internal bool ShowFileDialog(MissingMediaItem mediaItem)
        {
            bool opened = false;

            using (new VolatileState(this.WorkItem.State))
            {
                this.WorkItem.State["MediaText"] = GlobalStrings.Find + mediaItem.File.Name;
                this.WorkItem.State["MediaAllowMultiple"] = false;

                // Seeds the picker with the item's current path, or the Personal folder when that
                // path is empty.
                if (!string.IsNullOrEmpty(mediaItem.File.FullName))
                {
                    this.WorkItem.State["SelectedMediaFiles"] = mediaItem.File.FullName;
                }
                else
                {
                    this.WorkItem.State["SelectedMediaFiles"] = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                }

                this.WorkItem.Commands["MediaPickMedia"].Execute();

                // The "as" cast yields null if the key still holds the seed string rather than a
                // list, so opened stays false.
                IList<string> locations = this.WorkItem.State["SelectedMediaFiles"] as IList<string>;

                if (locations != null && locations.Count > 0)
                {
                    if (File.Exists(locations[0]))
                    {
                        mediaItem.UpdateLocation(locations[0]);
                        opened = true;
                    }
                }
            }

            return opened;
        }

        internal void CancelUpdateMissingMediaAsunc()
        {
            if (this._updateMissingMediaCancellationToken != null) 
                this._updateMissingMediaCancellationToken.Cancel();
        }

        /// <summary>
        /// The returned task is created but not started, so the caller must start it. Progress is
        /// reported as a percentage of the checked items: with 4 checked, each handled item adds
        /// 25.
        /// </summary>
        internal Task UpdateMissingMediaTask(Action<double> progressAction)
        {
            this.CancelUpdateMissingMediaAsunc();

            this._updateMissingMediaCancellationToken = new CancellationTokenSource();

            return new Task(() =>
                {
                    IList<string> FoundFiles = new List<string>(1);

                    double moveValue = View.ItemCollection.Count(x => x.ItemChecked);

                    // The user's copy default is saved here and restored on both the cancel path
                    // and the normal exit, because copying overrides it temporarily.
                    bool oldValue = Settings.Default.CopyMediaFilesDefault;
      
                    double index = 0;

                    for (int i = 0; i < View.ItemCollection.Count; i++)
                    {
                        MissingMediaItem mediaItem = View.ItemCollection[i];

                        FileInfo file = mediaItem.File;

                        if (file != null && file.Exists && mediaItem.ItemChecked)
                        {
                            // A found file with a different name renames the record in place,
                            // keeping the old directory. For example, C:\A\x.jpg with found
                            // D:\B\y.jpg becomes C:\A\y.jpg. If the directory is null, for example
                            // at a root, it becomes empty.
                            if (Path.GetFileName(mediaItem.Media.Filename) != Path.GetFileName(file.FullName))
                                mediaItem.Media.Filename = Path.Combine(Path.GetDirectoryName(mediaItem.Media.Filename) ?? string.Empty, Path.GetFileName(file.FullName));

                            // Cancellation is checked per item, after the possible rename above
                            // and before any copy or database work.
                            if (this._updateMissingMediaCancellationToken.Token.IsCancellationRequested)
                            {
                                Settings.Default.CopyMediaFilesDefault = oldValue;
                                return;
                            }

                            // Records already in the database are left in the list and do not
                            // advance the progress count.
                            if (!FindMediaHelper.IsMediaInDatabase(this.WorkItem, mediaItem.Media))
                            {
                                String targetFileName = file.FullName;

                                // copy file to another path
                                if (mediaItem.CopyType == MediaCopyType.Copy)
                                {
                                    // The found path is sent to MediaCopyFiles as a one-element
                                    // list, and the command returns the copied path in the same
                                    // key. targetFileName is cleared first, so a copy that returns
                                    // nothing leaves no target.
                                    FoundFiles.Clear();

                                    FoundFiles.Add(targetFileName);

                                    targetFileName = null;

                                    Settings.Default.CopyMediaFilesDefault = true;

                                    using (new VolatileState(this.WorkItem.State))
                                    {
                                        this.WorkItem.State["SelectedMediaFiles"] = FoundFiles;

                                        this.WorkItem.Commands["MediaCopyFiles"].Execute();

                                        FoundFiles = this.WorkItem.State["SelectedMediaFiles"] as IList<string>;
                                    }

                                    if (FoundFiles != null && FoundFiles.Count > 0)
                                    {
                                        targetFileName = FoundFiles[0];
                                    }
                                }

                                if (FileUtils.Exists(targetFileName))
                                {
                                    mediaItem.Media.Thumbnail = FTM.Shared.Controls.ImageProcessing.ImageUtils.RefreshThumbnail(mediaItem.Media);

                                    // If the record already points at the target, only a
                                    // MediaChanged event is raised. Otherwise Rename moves the
                                    // record to the target, and its result marks the item as
                                    // restored.
                                    if (mediaItem.Media.Filename == targetFileName)
                                    {
                                        EventExtensions.Raise(this.MediaChanged, this, new EventArgs<Tuple<MediaEventArgs, bool>>(Tuple.Create(new MediaEventArgs(MediaEventArgs.MediaToList(mediaItem.Media)), false)));
                                    }
                                    else
                                    {
                                        mediaItem.Restored = FTM.Data.BusinessRules.Media.Rename(mediaItem.Media, targetFileName);
                                    }

                                    mediaItem.Media.FileModifiedTime = mediaItem.Media.FileModifiedTime;

                                    // Any exception from stamping the write time is swallowed and
                                    // the loop continues.
                                    try
                                    {
                                        if (mediaItem.Media.Filename != null)
                                        {                                           
                                            File.SetLastWriteTimeUtc(mediaItem.Media.Filename, DateTime.UtcNow);
                                        }
                                    }
                                    catch
                                    {

                                    }
                                }

                                this.View.RemoveItem(mediaItem);

                                // Steps the index back after removal, so the item that shifts into
                                // slot i is not skipped.
                                i = i - 1;

                                index = index + 1;

                                // return progress value
                                if (progressAction != null)
                                {
                                    double progressValue = (index / moveValue) * 100;

                                    progressAction(progressValue);
                                }
                            }
                        }
                    }

                    Settings.Default.CopyMediaFilesDefault = oldValue;
                }, this._updateMissingMediaCancellationToken.Token);
        }
        
        /// <summary>
        /// Each hit remembers its directory, and the next selected item first tries that directory
        /// before a full search. For example, after C:\Pics\a.jpg is found, b.jpg is first tried as
        /// C:\Pics\b.jpg. Items already restored or not selected are passed over.
        /// </summary>
        internal void FindMediaItems()
        {
            string lastPath = string.Empty;
            string possibleFile = string.Empty;

            for (int i = 0; i < this.View.ItemCollection.Count; i++)
            {
                MissingMediaItem mediaItem = this.View.ItemCollection[i];

                if (mediaItem.Selected && !mediaItem.Restored)
                {
                    if (!string.IsNullOrEmpty(lastPath))
                    {
                        possibleFile = System.IO.Path.Combine(lastPath, mediaItem.File.Name);
                    }

                    if (!FileUtils.Exists(possibleFile))
                    {
                        possibleFile = this.searchManager.FindFile(mediaItem.File.Name);
                    }

                    if (FileUtils.Exists(possibleFile))
                    {
                        mediaItem.UpdateLocation(possibleFile);

                        this.View.UpdateItemStatus(mediaItem);

                        lastPath = System.IO.Path.GetDirectoryName(possibleFile);
                    }
                }

                // The cancel flag is read after each item, so a search already in progress
                // finishes before the loop stops.
                if (this.searchManager.CancelSearch)
                {
                    break;
                }
            }
        }

        internal void CancelSearch()
        {
            this.searchManager.CancelSearch = true;
        }
        #endregion

        #region Event Handlers

        private void WorkItem_Activated(object sender, EventArgs args)
        {
            this.FindMissingMedia();
        }
        #endregion
    }
}
