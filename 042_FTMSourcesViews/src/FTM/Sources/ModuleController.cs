using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FTM.Shared;
using FTM.Shared.Commands;
using FTM.UI.Common.Categories;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;
using FTM.Sources.Controllers.Sources;
using FTM.Sources.Views;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.Sources
{
    /// <summary>
    /// Runs the sources module: handles the citation, source and repository commands the source
    /// views execute.
    /// </summary>
    public class ModuleController : WorkItemController
    {
        [EventPublication("MasterRepositoryDeleted", PublicationScope.Global)]
        public event EventHandler<EventArgs<IRepository>> MasterRepositoryDeleted;

        /// <summary>
        /// The source views run the citation commands in their own work items (the person's) or the
        /// root, where the shell makes no such commands: they are made at the root first, so the
        /// handlers below bind to them.
        /// </summary>
        [InjectionConstructor]
        public ModuleController([ServiceDependency] WorkItem workItem)
        {
            foreach (string name in new[] { "AddSourceCitation", "EditSourceCitation", "ViewCitationUsage", "LinkSourceCitation", "ReplaceCitation", "AddRepository", "EditRepository" })
                _ = workItem.RootWorkItem.Commands[name];
        }

        public override void Run()
        {
        }

        /// <summary>
        /// Deletes the repository whose id the caller left in the root state under
        /// "SelectedRepository", once the user confirms; a repository that master sources still name
        /// gets the stronger warning.
        /// </summary>
        [CommandHandler("DeleteRepository")]
        public void OnDeleteRepository(object sender, EventArgs e)
        {
            var dataService = WorkItem.Services.Get<IDataService>();
            var repositoryID = WorkItem.RootWorkItem.State["SelectedRepository"] as RepositoryID?;
            var repository = dataService == null || repositoryID == null ? null : dataService.Repositories.Get(repositoryID.Value);
            if (repository == null || dataService.IsReadOnly)
                return;

            var linked = dataService.MasterSources.FindAll(dataService.FilterMasterSource_ByRepository(repository.ID)).Count > 0;
            var question = linked
                ? GlobalStrings.AreYouSureYouWantToDeleteTheRepositoryItIsCurrentlyLinkedToSourceTitles
                : GlobalStrings.AreYouSureYouWantToDeleteTheRepository;
            if (MessageBox.Show(question, GlobalStrings.DeleteRepository, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;

            dataService.Repositories.Delete(repository);
            WorkItem.RootWorkItem.State["SelectedRepository"] = null;
            MasterRepositoryDeleted?.Invoke(this, new EventArgs<IRepository>(repository));
        }

        [EventPublication("MasterRepositoryAdded", PublicationScope.Global)]
        public event EventHandler<EventArgs<IRepository>> MasterRepositoryAdded;

        /// <summary>
        /// Adds a repository named under "RepositoryName", or, where the caller gives no name, as
        /// the user names it; its id is left in the root state under "SelectedRepository" (null
        /// when nothing is added).
        /// </summary>
        [CommandHandler("AddRepository")]
        public void OnAddRepository(object sender, EventArgs e)
        {
            var dataService = WorkItem.Services.Get<IDataService>();
            WorkItem stateWorkItem = StateWorkItem;
            string name = stateWorkItem.State["RepositoryName"] as string;
            stateWorkItem.State["RepositoryName"] = null;
            if (string.IsNullOrEmpty(name))
                name = AskRepositoryName(null);

            IRepository repository = null;
            if (!string.IsNullOrEmpty(name) && !dataService.IsReadOnly)
            {
                using (new CommandBoundary(GlobalStrings.AddEditMasterRepositoryTitle, CommandOwner.Repository, null, CommandOperationType.Insert))
                {
                    repository = dataService.Repositories.Create(new RepositoryData { Name = name });
                }
            }
            WorkItem.RootWorkItem.State["SelectedRepository"] = repository == null ? (RepositoryID?)null : repository.ID;
            if (repository != null)
                MasterRepositoryAdded?.Invoke(this, new EventArgs<IRepository>(repository));
        }

        /// <summary>
        /// Renames the repository whose id the caller left under "SelectedRepository", as the user
        /// names it; the id stays there.
        /// </summary>
        [CommandHandler("EditRepository")]
        public void OnEditRepository(object sender, EventArgs e)
        {
            var dataService = WorkItem.Services.Get<IDataService>();
            var repositoryID = StateWorkItem.State["SelectedRepository"] as RepositoryID?;
            var repository = repositoryID == null ? null : dataService.Repositories.Get(repositoryID.Value);
            if (repository == null || dataService.IsReadOnly)
                return;

            string name = AskRepositoryName(repository.Name);
            if (!string.IsNullOrEmpty(name) && name != repository.Name)
            {
                using (new CommandBoundary(GlobalStrings.AddEditMasterRepositoryTitle, CommandOwner.Repository, repository.ID, CommandOperationType.Update))
                {
                    repository.Name = name;
                }
            }
        }

        /// <summary>
        /// The name typed in the name dialog (filled with name); null when cancelled.
        /// </summary>
        private static string AskRepositoryName(string name)
        {
            using (AddEditDialog dialog = new AddEditDialog(name) { Text = GlobalStrings.AddEditMasterRepositoryTitle })
            {
                return dialog.ShowDialog() == DialogResult.OK ? dialog.CategoryName : null;
            }
        }

        /// <summary>
        /// The work item whose state carries a command's input and answer: the active one, else
        /// the root.
        /// </summary>
        private WorkItem StateWorkItem
        {
            get { return (WorkItem.Services.Get<IWorkItemActivationService>() as WorkItemActivationService)?.ActiveWorkItem ?? WorkItem.RootWorkItem; }
        }

        /// <summary>
        /// Adds a citation (and, from a template, its source) for the object and fact named in the
        /// state; the new citation is left under "SelectedCitation" (null when cancelled).
        /// </summary>
        [CommandHandler("AddSourceCitation")]
        public void OnAddSourceCitation(object sender, EventArgs e)
        {
            RunAddEditSource(null);
        }

        /// <summary>
        /// Edits the citation left under "SelectedCitation".
        /// </summary>
        [CommandHandler("EditSourceCitation")]
        public void OnEditSourceCitation(object sender, EventArgs e)
        {
            ICitation citation = StateWorkItem.State["SelectedCitation"] as ICitation;
            if (citation != null)
            {
                RunAddEditSource(citation);
            }
        }

        private void RunAddEditSource(ICitation citation)
        {
            WorkItem stateWorkItem = StateWorkItem;
            ControlledWorkItem<AddEditSourceController> addEdit = WorkItem.WorkItems.AddNew<ControlledWorkItem<AddEditSourceController>>();
            try
            {
                addEdit.Controller.Citation = citation;
                addEdit.Controller.ObjectName = stateWorkItem.State["addEditSourceObjectName"] as string;
                addEdit.Controller.FactName = stateWorkItem.State["addEditSourceFactName"] as string;
                addEdit.Run();
                stateWorkItem.State["SelectedCitation"] = addEdit.Controller.Citation;
            }
            finally
            {
                addEdit.Terminate();
            }
        }

        /// <summary>
        /// Shows what the citation left under "SelectedCitation" is linked to.
        /// </summary>
        [CommandHandler("ViewCitationUsage")]
        public void OnViewCitationUsage(object sender, EventArgs e)
        {
            ICitation citation = StateWorkItem.State["SelectedCitation"] as ICitation;
            if (citation != null)
            {
                using (CitationUsageView usage = new CitationUsageView(WorkItem.Services.Get<IDataService>(), citation))
                {
                    usage.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Finds a citation to link: the one chosen is left under "SelectedCitation" (null when
        /// cancelled).
        /// </summary>
        [CommandHandler("LinkSourceCitation")]
        public void OnLinkSourceCitation(object sender, EventArgs e)
        {
            WorkItem stateWorkItem = StateWorkItem;
            stateWorkItem.State["SelectedCitation"] = FindSource(false, null);
        }

        /// <summary>
        /// Replaces the citation left under "SelectedCitation" by one the user finds: each fact of
        /// a person that cites it cites the new one instead.
        /// </summary>
        [CommandHandler("ReplaceCitation")]
        public void OnReplaceCitation(object sender, EventArgs e)
        {
            var dataService = WorkItem.Services.Get<IDataService>();
            ICitation replaced = WorkItem.RootWorkItem.State["SelectedCitation"] as ICitation;
            if (replaced == null || dataService.IsReadOnly)
                return;
            ICitation replacement = FindSource(true, replaced);
            if (replacement == null || replacement.ID == replaced.ID)
                return;

            using (FTM.Data.Commands.CommandCreators.SourceCommandCreator.Create<FTM.Data.Commands.Sources.CommandReplaceCitation>((int?)(int)replaced.ID, replaced.ToString()))
            {
                foreach (IPerson person in dataService.People.FindAll(dataService.FilterPerson_ByCitation(replaced.ID)))
                {
                    foreach (ICitationContainer container in ((IFactContainer)person).Facts.GetAll().OfType<ICitationContainer>())
                    {
                        ICitation linked = container.Citations.Get(replaced.ID);
                        if (linked != null)
                        {
                            container.Citations.Detach(linked);
                            if (container.Citations.Get(replacement.ID) == null)
                                container.Citations.Attach(replacement);
                        }
                    }
                }
            }
            SourceReplaced?.Invoke(this, new EventArgs<ICitation>(replacement));
        }

        [EventPublication("SourceCitationEdited", PublicationScope.Global)]
        public event EventHandler<EventArgs<ICitation>> SourceReplaced;

        private ICitation FindSource(bool replacing, ICitation source)
        {
            ControlledWorkItem<FindSourceDialogController> find = WorkItem.WorkItems.AddNew<ControlledWorkItem<FindSourceDialogController>>();
            try
            {
                find.Controller.Replacing = replacing;
                find.Controller.Source = source;
                find.Run();
                return find.Controller.Source;
            }
            finally
            {
                find.Terminate();
            }
        }

        [CommandHandler("EditMasterSources")]
        public void OnEditMasterSources(object sender, EventArgs e)
        {
            using (MasterSourcesView view = new MasterSourcesView(WorkItem.Services.Get<IDataService>()))
            {
                view.ShowDialog();
            }
        }

        [CommandHandler("EditMasterRepositories")]
        public void OnEditMasterRepositories(object sender, EventArgs e)
        {
            MasterRepositoryView view = WorkItem.Items.AddNew<MasterRepositoryView>();
            try
            {
                view.ShowDialog();
            }
            finally
            {
                WorkItem.Items.Remove(view);
                view.Dispose();
            }
        }
    }
}
