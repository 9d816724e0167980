using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;

using FTM.Shared;
using FTM.Shared.Commands;
using FTM.UI.Common;
using static FTM.Shared.Utils;

namespace FTM.Media.Views {
  /// <summary>
  /// Controller for MediaViewerDialog.
  /// </summary>
  public class MediaViewerDialogController : WorkItemController {


    //============================================================
    // Fields.
    //============================================================

    /// <summary>
    /// Dialog for viewing the media.
    /// </summary>
    private MediaViewerDialog viewerDialog;


    //============================================================
    // Events.
    //============================================================

    /// <summary>
    /// Event published when the media is changed.
    /// </summary>
    [EventPublication("MediaChanged", PublicationScope.Global)]
    public event EventHandler<EventArgs<Tuple<MediaEventArgs, bool>>> MediaChanged;


    //============================================================
    // Methods.
    //============================================================

    override public void Run() {
      // Check that this data has been passed to the work item.
      IList<IMedia> selectedMedia =
        this.WorkItem.State["SelectedMedia"] as IList<IMedia>;

      // Run this command if the required data is present.
      if (selectedMedia != null && selectedMedia.Count > 0) {
        // The dialog is created once per controller and reused on later runs, so its size and
        // media are reset each time below.
        if (this.viewerDialog == null) {
          this.viewerDialog = this.WorkItem.Items.AddNew<MediaViewerDialog>();
        }

        // Allow linking if required.
        if (this.WorkItem.State["MediaAllowLinking"] != null) {
          // Only overrides the dialog's default when the caller put a value in state; otherwise
          // the previous setting stays.
          this.viewerDialog.EnableUsage = Convert.ToBoolean(
            this.WorkItem.State["MediaAllowLinking"]);
        }

        // The size must be set before showing the dialog.
        this.viewerDialog.Size = Settings.Default.MediaViewerDialogSize;

        // Only the first selected item is shown, even when several were passed in.
        this.viewerDialog.Media = selectedMedia[0];

        CommandManager commandManager = this.WorkItem.Services.Get<CommandManager>();
        // The bookmark marks the command history before the dialog opens, so everything the dialog
        // executes can be rolled back on cancel.
        CommandManager.Bookmark bookmark = commandManager.GetBookmark();

        DialogResult dialogResult = DialogResult.None;
        // Events raised while the dialog is open are published only to descendant work items of
        // this one.
        using (new PublishBehavior(this, this.WorkItem, PublicationScope.Descendants)) {
          dialogResult = this.viewerDialog.ShowDialog();
        }

        // Any result other than OK or Cancel neither publishes nor undoes.
        if (dialogResult == DialogResult.OK) {
          // Commands have already been executed for the media item in the
          // presenter, so just publish the event.
          MediaChanged.Raise(this, new EventArgs<Tuple<MediaEventArgs, bool>>(
            Tuple.Create<MediaEventArgs, bool>(
            new MediaEventArgs(MediaEventArgs.MediaToList(this.viewerDialog.Media)), true)));
        }
        else if (dialogResult == DialogResult.Cancel) {
          // Undo runs before the refresh so listeners see the restored media, not the edited one.
          commandManager.Undo(bookmark);

          // An external edit changed the file outside the command history, so views must refresh
          // even though the commands were undone.
          if (this.viewerDialog.ExternalEdit) {
            // Refresh the media view if an external edit was triggered.
            MediaChanged.Raise(this, new EventArgs<Tuple<MediaEventArgs, bool>>(
              Tuple.Create<MediaEventArgs, bool>(
              new MediaEventArgs(MediaEventArgs.MediaToList(this.viewerDialog.Media)), true)));
          }
        }
      }
    }
  }
}
