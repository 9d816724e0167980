using System;
using System.Collections.Generic;
using System.Windows.Forms;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;

namespace FTM.UI.MediaModule
{
    /// <summary>
    /// Adds the Media workspace button and View menu entry, runs the media collection and media
    /// details work items, and handles the workspace's own commands: Media_View (the collection),
    /// Media_ViewDetails (the details view), MediaFindMedia and MediaViewDetails (the viewer).
    /// </summary>
    public class ModuleController : WorkItemController
    {
        private const string CollectionWorkItem = "MediaCollectionWorkItem";
        private const string DetailsWorkItem = "MediaDetailsWorkItem";

        private readonly Dictionary<string, EventHandler> _globalCommands = new Dictionary<string, EventHandler>();
        private ToolStripButton _toolStripButton;
        private ToolStripMenuItem _viewMenuItem;
        private string _activeView = CollectionWorkItem;

        public ModuleController()
        {
            _globalCommands.Add("Media_View", OnActivateMediaView);
            _globalCommands.Add("MediaFindMedia", CommandFindMedia);
            _globalCommands.Add("MediaViewDetails", CommandViewDetails);
        }

        protected override void OnBuiltUp()
        {
            WorkItem.RunStarted += WorkItem_RunStarted;
            WorkItem.Terminated += WorkItem_Terminated;
        }

        private void WorkItem_RunStarted(object sender, EventArgs e)
        {
            // Root commands, so they run from whichever workspace raises them.
            foreach (string commandName in _globalCommands.Keys)
                WorkItem.RootWorkItem.Commands[commandName].ExecuteAction += _globalCommands[commandName];
        }

        private void WorkItem_Terminated(object sender, EventArgs e)
        {
            foreach (string commandName in _globalCommands.Keys)
                WorkItem.RootWorkItem.Commands[commandName].ExecuteAction -= _globalCommands[commandName];
        }

        public override void Run()
        {
            WorkItem.Activated += WorkItem_Activated;
            WorkItem.Deactivated += WorkItem_Deactivated;

            _toolStripButton = new ToolStripButton(GlobalStrings.TabMediaText, GlobalResources.ToolStripArtifact);
            _toolStripButton.ToolTipText = GlobalStrings.Media;
            WorkItem.Commands["Media_View"].AddInvoker(_toolStripButton, "Click");
            WorkItem.UIExtensionSites["MainToolbar"].Add(_toolStripButton);

            _viewMenuItem = new ToolStripMenuItem(GlobalStrings.TabMediaText);
            WorkItem.Commands["Media_View"].AddInvoker(_viewMenuItem, "Click");
            WorkItem.UIExtensionSites["ViewMenu"].Add(_viewMenuItem);
        }

        private void WorkItem_Activated(object sender, EventArgs e)
        {
            _toolStripButton.Checked = true;
            _viewMenuItem.Checked = true;
            ActiveView().Activate();
        }

        /// <summary>
        /// The chosen view's work item. Both views are made when the workspace is first shown, as
        /// the publish workspace makes its own: their presenters take the open tree's data
        /// service, which the shell adds only when a tree opens; a closed tree's views are ended.
        /// </summary>
        private WorkItem ActiveView()
        {
            if (WorkItem.WorkItems.Get(CollectionWorkItem) == null)
            {
                WorkItem.WorkItems.AddNew<ControlledWorkItem<MediaCollectionController>>(CollectionWorkItem).Run();
                WorkItem.WorkItems.AddNew<ControlledWorkItem<MediaDetailsController>>(DetailsWorkItem).Run();
            }
            return WorkItem.WorkItems.Get(_activeView);
        }

        [EventSubscription("FtmDatabaseClosed", ThreadOption.UserInterface)]
        public void OnFtmDatabaseClosed(object sender, EventArgs e)
        {
            WorkItem.WorkItems.Get(CollectionWorkItem)?.Terminate();
            WorkItem.WorkItems.Get(DetailsWorkItem)?.Terminate();
        }

        private void WorkItem_Deactivated(object sender, EventArgs e)
        {
            _toolStripButton.Checked = false;
            _viewMenuItem.Checked = false;
        }

        public void OnActivateMediaView(object sender, EventArgs e)
        {
            _activeView = CollectionWorkItem;
            ActivateView();
        }

        [CommandHandler("Media_ViewDetails")]
        public void OnActivateMediaDetailsView(object sender, EventArgs e)
        {
            _activeView = DetailsWorkItem;
            ActivateView();
        }

        private void ActivateView()
        {
            // Activating the module's work item shows the view chosen last; when it is already
            // active, the chosen view is activated directly.
            if (WorkItem.Status == WorkItemStatus.Active)
                ActiveView().Activate();
            else
                WorkItem.Activate();
        }

        public void CommandFindMedia(object sender, EventArgs e)
        {
            WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            var find = activeWorkItem.WorkItems.AddNew<ControlledWorkItem<FTM.Media.Views.FindMediaDialogController>>();
            foreach (string key in new[] { "MediaViewByObject", "SelectedCategories", "SelectedPerson", "MediaImagesOnly", "SelectedMedia", "SelectedMediaDirectory" })
                find.State[key] = activeWorkItem.State[key];

            find.Run();

            // The dialog's choice becomes the active workspace's selection.
            foreach (string key in new[] { "SelectedMedia", "MediaViewByObject", "SelectedCategories", "SelectedMediaDirectory" })
                activeWorkItem.State[key] = find.State[key];
            find.Terminate();
        }

        public void CommandViewDetails(object sender, EventArgs e)
        {
            WorkItem activeWorkItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            var viewer = activeWorkItem.WorkItems.AddNew<ControlledWorkItem<FTM.Media.Views.MediaViewerDialogController>>();
            viewer.State["SelectedMedia"] = activeWorkItem.State["SelectedMedia"];
            viewer.Run();
            viewer.Terminate();
        }
    }
}
