/*
 * Opens a modal viewer for the first item in the work item's "SelectedMedia" list and runs the
 * editing session as one undoable unit. When a person is selected, cloud sync and auto-save are
 * suspended, a command-stack bookmark is taken, and the dialog is shown inside a command wrapper
 * picked by the "WorkFlow" state. On Cancel, media watchers are paused while the command manager
 * undoes back to the bookmark. Once the outer try is entered, its finally removes and disposes the
 * dialog and resumes whichever services were suspended.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Data;
using FTM.Data.Commands;
using FTM.Media;
using FTM.Shared;
using FTM.Shared.Commands;
using FTM.Shared.Controls.OpenCV;
using static FTM.Shared.Utils;
using FTM.Data.Commands.CommandCreators;
using Sync.SMK;

namespace FTM.UI.MediaModule
{
    public class MediaViewerDialogController : WorkItemController, IMediaViewerDialogController
    {
        /// <summary>
        /// Runs once per application domain, before the first instance is created, so the object
        /// detector modules are ready before any dialog is built.
        /// </summary>
        static MediaViewerDialogController()
        {
            Library.InitObjectDetectorModules();
        }

        /// <summary>
        /// Created in Run and cleared in Run's outer finally; when Run returns early for lack of a
        /// person, the dialog is kept and reused by the next call.
        /// </summary>
        private MediaViewerDialog viewerDialog; 

        #region MEMBERS
        [EventPublication("MediaChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<MediaEventArgs, bool>>> MediaChanged;
        #endregion

        #region WORKITEM CONTROLLER
        public override void Run()
        {
            // get selected media
            var selectedMedia = WorkItem.State["SelectedMedia"] as IList<IMedia>;

            // prepare the viewer dialog
            if (selectedMedia != null && selectedMedia.Count > 0)
            {
                // A non-null dialog here is one left over from an earlier Run that returned before
                // the try block.
                if (viewerDialog == null)
                {
                    viewerDialog = WorkItem.Items.AddNew<MediaViewerDialog>();
                }

                // Only overwrites EnableUsage when the key is present; otherwise the dialog keeps
                // its current value.
                if (WorkItem.State["MediaAllowLinking"] != null)
                {
                    viewerDialog.EnableUsage = Convert.ToBoolean(WorkItem.State["MediaAllowLinking"]);
                }

                // get selected person
                var person = WorkItem.RootWorkItem.State["SelectedPerson"] as IPerson;

                // check if we are in the cropping worflow
                string workFlow = Convert.ToString(WorkItem.State["WorkFlow"]);

                // recover previous view state
                viewerDialog.Size = Settings.Default.MediaViewerDialogSize;

                // Only the first selected item is shown; any further items in the list are ignored
                // by this method.
                IMedia mediaItem = selectedMedia[0];
                viewerDialog.Media = mediaItem;

                // Without a selected person the method returns after preparing the dialog, before
                // it is shown and before any services are suspended.
                if (person == null)
                {
                    return;
                }

                // block media cron jobs like cloud sync and auto save
                var cloudService = WorkItem.Services.Get<IFileSyncSmkCloudService>();
                // The service is cast to its controller interface to reach SuspendSync; the
                // matching ResumeSync is in the outer finally.
                if (cloudService != null)
                {
                    ((IFileSyncSmkCloudServiceController)cloudService).SuspendSync();
                }

                var dataService = WorkItem.Services.Get<IDataService>();
                if (dataService != null)
                {
                    dataService.SuspendAutoSaveAllChanges();
                }

                try
                {
                    var commandManager = WorkItem.Services.Get<CommandManager>();
                    // Marks the command stack before any edit is recorded, so Cancel can undo
                    // exactly the commands added after this point.
                    var bookmark = commandManager.GetBookmark();

                    IDisposable mediaCommandWrapper = null;
                    // The crop workflow wraps the session in a set-photo command for the person,
                    // labelled with the person's formatted text and ID; all other workflows wrap
                    // it in an edit-media command for the shown item.
                    if ("EditCropMedia".Equals(workFlow))
                    {
                        mediaCommandWrapper = PersonCommandCreator.Create<FTM.Data.Commands.Person.CommandSetPhoto>(((IFormattableEx)person).ToString(), (int)person.ID);
                    }
                    else
                    {
                        mediaCommandWrapper = MediaCommandCreator.Create<Data.Commands.Media.CommandEditMedia>(new List<IMedia> { mediaItem }, null, true, true);
                    }

                    DialogResult dialogResult;
                    using (mediaCommandWrapper)
                    {
                        PublishBehavior behavior = null;
                        // A behavior is created, and later disposed, only when none is current, so
                        // an enclosing one is left untouched.
                        if (PublishBehavior.Current == null)
                        {
                            behavior = new PublishBehavior(this, WorkItem, PublicationScope.Global);
                        }

                        try
                        {
                            dialogResult = viewerDialog.ShowDialog();

                            // Skipped if ShowDialog throws; the finally below still disposes any
                            // behavior created here.
                            viewerDialog.MediaViewer.Presenter.UseMediaChangedEvents = false;
                        }
                        finally
                        {
                            if (behavior != null)
                            {
                                behavior.Dispose();
                            }
                        }

                        // MediaChanged is published only for an OK close with cropping active, and
                        // before the command wrapper is disposed.
                        if (dialogResult == DialogResult.OK && viewerDialog.IsCropActive)
                        {
                            UpdatePersonMedia(selectedMedia, person);
                        }
                    }
                 
                    if (dialogResult == DialogResult.Cancel)
                    {
                        // stop media watching to prevent auto-restore
                        bool startMediaWatcher = false;
                        // Each watcher is stopped only if it was running, and its flag records
                        // that so the finally restarts only what was stopped here.
                        var mediaWatcher = WorkItem.RootWorkItem.Services.Get<ITreeVaultMediaWatcher>();
                        if (mediaWatcher != null && mediaWatcher.IsWatching)
                        {
                            mediaWatcher.Stop();
                            startMediaWatcher = true;
                        }

                        // stop filesystem watcher
                        bool startMediaFileWatcher = false;
                        var fileSystemWatchManager = WorkItem.RootWorkItem.Services.Get<IMediaWatchManager>();
                        if (fileSystemWatchManager != null && fileSystemWatchManager.IsWatching)
                        {
                            fileSystemWatchManager.Stop();
                            startMediaFileWatcher = true;
                        }

                        try
                        {
                            // undo media changes 
                            commandManager.Undo(bookmark, false);

                            // undo of adding new an print
                            if ("AddNewPicture".Equals(workFlow))
                            {
                                commandManager.Undo();
                            }

                            // media content changed ? 
                            if (viewerDialog.ImageChanged)
                            {
                                // Only items that implement IMediaHashService get their stored
                                // file hash recomputed after the image was changed.
                                IMediaHashService hashService = mediaItem as IMediaHashService;
                                if (hashService != null)
                                {
                                    hashService.UpdateFileHash();
                                }
                            }
                        }
                        finally
                        {
                            // restart stopped services
                            if (startMediaWatcher && mediaWatcher != null)
                            {
                                mediaWatcher.Start();
                            }

                            if (startMediaFileWatcher && fileSystemWatchManager != null)
                            {
                                fileSystemWatchManager.Start();
                            }
                        }
                    }
                }
                finally
                {
                    // Runs whether the dialog closed normally or threw: the dialog is detached and
                    // disposed, then auto-save and sync resume in the reverse order they were
                    // suspended.
                    WorkItem.Items.Remove(viewerDialog);
                    viewerDialog.Dispose();
                    viewerDialog = null;

                    if (dataService != null)
                    {
                        dataService.ResumeAutoSaveAllChanges();
                    }

                    if (cloudService != null)
                    {
                        ((IFileSyncSmkCloudServiceController)cloudService).ResumeSync();
                    }
                }
            }
        }
        #endregion

        #region MEMBERS
        /// <summary>
        /// Publishes a global MediaChanged for the first item only, with the content-changed flag
        /// set to true; nothing is raised for an empty or null list.
        /// </summary>
        private void UpdatePersonMedia(IList<IMedia> media, IPerson person)
        {
            if (media != null && media.Count > 0)
            {
                var mediaItem = media[0];
                MediaChanged.Raise(this, new EventArgs<Tuple<MediaEventArgs, bool>>(Tuple.Create(new MediaEventArgs(MediaEventArgs.MediaToList(mediaItem)), true)));
            }
        }
        #endregion
    }
}
