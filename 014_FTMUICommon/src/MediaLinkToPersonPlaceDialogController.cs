/*
 * Shows a dialog for linking the selected media items to a person or place, then carries out the
 * link through a shared command. Run reads its inputs from work item state, shows the dialog in
 * the "ModalWindows" workspace, and reads the chosen container back from it. It then hands media
 * and container to "MediaLinkMedia" through state keys. A linked person is stored on the root work
 * item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FTM.UI;
using Microsoft.Practices.CompositeUI;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.Common
{
    public class MediaLinkToPersonPlaceDialogController : WorkItemController
    {
        private MediaLinkToPersonPlaceDialog linkDialog;

        public override void Run()
        {
            // The dialog is created and added to the work item only on the first run; later runs
            // reuse it and only refresh its inputs.
            if (linkDialog == null)
            {
                linkDialog = WorkItem.Items.AddNew<MediaLinkToPersonPlaceDialog>();
                linkDialog.Dock = DockStyle.Fill;
            }

            linkDialog.MediaItems = WorkItem.State["SelectedMedia"] as IList<IMedia>;
            if (linkDialog.MediaItems == null)
            {
                linkDialog.MediaItems = WorkItem.RootWorkItem.State["SelectedMedia"] as IList<IMedia>;
            }
            // Convert.ToBoolean turns a missing flag (null) into false, so LinkPerson defaults to
            // false.
            linkDialog.LinkPerson = Convert.ToBoolean(WorkItem.State["MediaLinkToPerson"]);
            WorkItem.Workspaces["ModalWindows"].Show(linkDialog);

            // A null container means no target was chosen, so state is left alone and no command
            // runs.
            if (linkDialog.MediaContainer != null)
            {
                WorkItem.State["SelectedMedia"] = linkDialog.MediaItems;
                WorkItem.State["SelectedMediaContainer"] = linkDialog.MediaContainer;
                WorkItem.Commands["MediaLinkMedia"].Execute();
                if (WorkItem.State["SelectedMedia"] != null && linkDialog.MediaContainer is IPerson)
                {
                    WorkItem.RootWorkItem.State["LastPersonLinked"] = linkDialog.MediaContainer as IPerson;
                }
            }
        }
    }
}
