using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FTM.Shared;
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
            foreach (string name in new[] { "AddSourceCitation", "EditSourceCitation", "ViewCitationUsage", "LinkSourceCitation", "ReplaceCitation" })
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
        /// Replaces the citation left under "SelectedCitation" by one the user finds: each person
        /// and fact citing it cites the new one instead.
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
                    var containers = new List<ICitationContainer> { (ICitationContainer)person };
                    containers.AddRange(((IFactContainer)person).Facts.GetAll().OfType<ICitationContainer>());
                    foreach (ICitationContainer container in containers)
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
