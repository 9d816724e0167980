/*
 * Shows the sources (citations) attached to one fact in a tab view and carries out the add, link,
 * copy, paste-as-link, rate, edit, replace, usage and delete actions on them. Each data change
 * runs inside a using scope built by SourceCommandCreator and is then announced through
 * event-broker publications, some of which this presenter also subscribes to. Dialogs are reached
 * the same way each time: keys are written into a work item's State inside a VolatileState scope,
 * a named command is executed, and the chosen citation is read back from SelectedCitation. Nearly
 * every subscribed event redraws the view with DisplaySources when the work item is active, and
 * otherwise only sets a dirty flag that the Activated handler turns into a single redraw.
 */
using FTM.Data;
using FTM.Data.Commands;
using FTM.Data.Commands.CommandCreators;
using FTM.Data.Commands.Sources;
using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace FTM.Sources.Views
{
    /// <summary>
    /// The fact being shown is whatever CitationContainer was last set to, viewed as an IFact, so
    /// CitationContainer must be set before any action or redraw is useful.
    /// </summary>
    public class SourcesTabViewPresenter : Presenter<ISourcesTabView>
    {
        #region Events

        /// <summary>
        /// The source changed event
        /// </summary>
        [EventPublication("SourceCitationEdited", PublicationScope.WorkItem)]
        public event EventHandler<EventArgs<ICitation>> SourceChanged;

        /// <summary>
        /// The source link added event
        /// </summary>
        [EventPublication("SourceLinkAdded", PublicationScope.WorkItem)]
        public event EventHandler<EventArgs<IList<Tuple<ICitationContainer, ICitation>>>> SourceLinkAdded;

        /// <summary>
        /// The source link deleted event
        /// </summary>
        [EventPublication("SourceLinkDeleted", PublicationScope.WorkItem)]
        public event EventHandler<EventArgs<Tuple<ICitationContainer, ICitation>>> SourceLinkDeleted;

        /// <summary>
        /// The source deleted event
        /// </summary>
        [EventPublication("SourceCitationDeleted", PublicationScope.Global)]
        public event EventHandler<EventArgs<CitationData[]>> SourceDeleted;
        #endregion

        #region Fields

        // Citation container, containing sources
        private ICitationContainer _container;

        // Plain Text Formatter
        private RtfFormatInfo _plainTextFormatter;

        /// <summary>
        /// Set by event handlers that fire while the work item is not active; read and cleared in
        /// WorkItem_Activated, so five missed events while inactive still cause only one redraw.
        /// </summary>
        private bool _isDirty;

        // Reference to the dataservice
        private IDataService _dataManager;
        #endregion

        #region Constructor
        /// <summary>
        /// Builds the plain-text formatter used for message-box text from a Clone of
        /// CitationFormatInfo.Default rather than from Default itself.
        /// </summary>
        public SourcesTabViewPresenter()
            : base()
        {
            _plainTextFormatter = (RtfFormatInfo)CitationFormatInfo.Default.Clone();
            // Clears only the Rtf bit by ANDing with its complement, so every other option from
            // the default format is kept.
            _plainTextFormatter.Options &= ~RtfFormatInfo.FormatOptions.Rtf;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the citation container.
        /// </summary>
        /// <value>the citation container.</value>
        public ICitationContainer CitationContainer
        {
            get { return _container; }
            set { _container = value; }
        }

        /// <summary>
        /// Hooks activation before the base call so that enabling, disabling and the deferred
        /// redraw follow the work item's activation for the presenter's lifetime.
        /// </summary>
        public override void OnBuiltUp(string id)
        {
            WorkItem.Activated += new EventHandler(WorkItem_Activated);
            WorkItem.Deactivated += new EventHandler(WorkItem_Deactivated);
            base.OnBuiltUp(id);
        }

        void WorkItem_Deactivated(object sender, EventArgs e)
        {
            // Disabling keeps the view from taking input while another work item is active.
            View.Enable(false);
        }

        void WorkItem_Activated(object sender, EventArgs e)
        {
            View.Enable(true);
            // Redraws only when an event arrived while inactive; otherwise the view already
            // matches the data.
            if (_isDirty)
            {
                View.DisplaySources(Fact, true);
            }
            // Cleared on every activation, whether or not a redraw happened.
            _isDirty = false;
        }
        public override void OnTearingDown()
        {
            // Delegates compare equal by target and method, so these new handler instances remove
            // the ones added in OnBuiltUp.
            WorkItem.Activated -= new EventHandler(WorkItem_Activated);
            WorkItem.Deactivated -= new EventHandler(WorkItem_Deactivated);
            base.OnTearingDown();
        }

        /// <summary>
        /// Injected by the container; IsReadOnly reads the service from WorkItem.Services on each
        /// call instead of through this property.
        /// </summary>
        [ServiceDependency]
        public IDataService DataService
        {
            get { return _dataManager; }
            set { _dataManager = value; }
        }

        /// <summary>
        /// The parent FactContainer of the citation container.  NULL if
        /// master source.
        /// </summary>
        public IFactContainer FactContainer
        {
            // Null when Fact is null, when Fact does not implement IOwned, or when its owner is
            // not an IFactContainer.
            get { return (Fact as IOwned)?.Owner as IFactContainer; }
        }

        /// <summary>
        /// The IFact of the citation container.  NULL if master source.
        /// </summary>
        public IFact Fact
        {
            // Null whenever the container is not an IFact, which the guards in the action methods
            // rely on.
            get { return _container as IFact; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Adds the source.
        /// </summary>
        /// <param name="fact">The fact.</param>
        internal void AddSource(IFact fact)
        {
            // The guard tests the presenter's FactContainer, which comes from Fact, not from the
            // fact argument, so a non-null FactContainer also guarantees Fact is set for the State
            // values below.
            if (!IsReadOnly() && fact != null && FactContainer != null)
            {
                // The dialog command and its State keys live on the currently active work item,
                // found through the concrete WorkItemActivationService.
                WorkItem activeItem = (WorkItem.Services.Get<IWorkItemActivationService>() as WorkItemActivationService).ActiveWorkItem;
                ICitation newSource = null;

                using (new VolatileState(activeItem.State))
                {
                    // Both names are context text for the add dialog, taken from the presenter's
                    // own Fact and its owner.
                    activeItem.State["addEditSourceObjectName"] = FactContainer.ToString();
                    activeItem.State["addEditSourceFactName"] = Fact.Type.ToString();
                    // Clearing SelectedCitation first means anything found there after Execute
                    // came from this run of the command and not from an earlier selection.
                    activeItem.State["SelectedCitation"] = null;
                    WorkItem.RootWorkItem.State["SelectedMasterSource"] = null;
                    activeItem.Commands["AddSourceCitation"].Execute();
                    // Read back while the VolatileState scope is still open.
                    newSource = activeItem.State["SelectedCitation"] as ICitation;
                }
                // If the command left no ICitation in SelectedCitation, nothing is attached and
                // the view is left as it was.
                if (newSource != null)
                {
                    ICitationContainer container = (fact as ICitationContainer);

                    // The command scope is keyed on the fact's owner, or on the selected person
                    // when the fact has no owning fact container.
                    using (SourceCommandCreator.Create<CommandAttachCitation>(ResolveFactOwner(fact), fact))
                    {
                        container.Citations.Attach(newSource);
                        // Published as a one-element list so it uses the same payload shape as
                        // bulk additions.
                        EventExtensions.Raise(SourceLinkAdded, this, new EventArgs<IList<Tuple<ICitationContainer, ICitation>>>(new Tuple<ICitationContainer, ICitation>[] { Tuple.Create(container, newSource) }));
                    }

                    // Redraws and selects at once, so the new citation is shown even before any
                    // SourceLinkAdded handler runs.
                    View.DisplaySources(fact, true);
                    View.SelectSource(newSource);
                }
            }
        }

        /// <summary>
        /// Kept in the root work item's State so that every presenter shares one list of copied
        /// IDs; an empty array is returned when nothing is stored, never null.
        /// </summary>
        public IList<SourceID> CopiedSourceIDs 
        {
            get
            {
                if (WorkItem.RootWorkItem.State["CopiedSourceIDs"] != null)
                {
                    return (IList<SourceID>)WorkItem.RootWorkItem.State["CopiedSourceIDs"];
                }
                else
                {
                    return new SourceID[] { };
                }
            }
            set
            {
                // The value is stored even when none of its IDs is valid; only the notification
                // depends on validity.
                WorkItem.RootWorkItem.State["CopiedSourceIDs"] = value;
                // Example: setting null stores null, the getter then returns an empty array, Any
                // yields false, and no SourceIDsCopied event is raised.
                if (IsCopiedSourceIDsValid)
                {
                    EventExtensions.Raise(SourceIDCopied, this, new EventArgs<IList<SourceID>>(value));
                }
            }
        }

        public bool IsCopiedSourceIDsValid
        {
            get
            {
                // False for an empty list, true as soon as one ID reports IsValid.
                return (CopiedSourceIDs.Any(sourceId => sourceId.IsValid));
            }
        }

        /// <summary>
        /// Global scope, so subscribers outside this work item hear about new copied IDs.
        /// </summary>
        [EventPublication("SourceIDsCopied", PublicationScope.Global)]
        public event EventHandler<EventArgs<IList<SourceID>>> SourceIDCopied;

        /// <summary>
        /// Adds each citation named in the shared copied-ID list to Fact by passing it through
        /// BusinessRules.CopyCitation and publishing the citation that call returns, whereas
        /// CreateDuplicateSourceLink attaches the existing citation itself.
        /// </summary>
        internal void CopySource()
        {

            if (WorkItem.RootWorkItem.State["CopiedSourceIDs"] != null)
            {
                bool haveCopiedSources = false;
                IList<SourceID> sources = (IList<SourceID>)WorkItem.RootWorkItem.State["CopiedSourceIDs"];
                // With more than one ID an outer multiple-citation command spans the whole loop,
                // and each item still gets its own nested CommandCopyCitation scope.
                bool multiple = (sources.Count > 1);
                // The selected person's ID and name only label the commands; both are null/empty
                // when no person is selected.
                int? personId = GetSelectedPersonIdName(out string personName);
                ISourceCommand multipleCommand = null;
                if (multiple)
                {
                    multipleCommand = SourceCommandCreator.Create<CommandCopyMultipleCitations>(personId, personName);
                }
                try
                {
                    foreach (SourceID sourceId in sources)
                    {
                        // IDs that no longer resolve to a citation are skipped without a message.
                        ICitation source = _dataManager.Citations.Get(sourceId);
                        
                        if (source != null)
                        {
                            using (SourceCommandCreator.Create<CommandCopyCitation>(personId, personName))
                            {
                                ICitationContainer container = Fact as ICitationContainer;
                                source = BusinessRules.CopyCitation(container, source);
                                EventExtensions.Raise(SourceLinkAdded, this, new EventArgs<IList<Tuple<ICitationContainer, ICitation>>>(new Tuple<ICitationContainer, ICitation>[] { Tuple.Create(container, source) }));
                            }
                            // Set only after a copy succeeded, so it records whether any stored ID
                            // still resolved.
                            haveCopiedSources = true;
                        }
                    }
                }
                finally
                {
                    // Disposed in finally so the outer command scope is closed even if a copy
                    // throws partway through the list.
                    multipleCommand?.Dispose();
                }

                // Example: two copied IDs whose citations were both deleted leave this false, so
                // the shared list is cleared and later paste actions find nothing.
                if (!haveCopiedSources)
                {
                    WorkItem.RootWorkItem.State["CopiedSourceIDs"] = null;
                }
            }
        }

        /// <summary>
        /// Returns the selected person's ID as an int with its display text through personName;
        /// when no IPerson is selected it returns null and an empty name.
        /// </summary>
        private int? GetSelectedPersonIdName(out string personName)
        {
            int? personId = null;
            personName = string.Empty;
            var selectedPerson = WorkItem.RootWorkItem.State["SelectedPerson"] as IPerson;
            if (selectedPerson != null)
            {
                personName = selectedPerson.ToString();
                personId = (int)selectedPerson.ID;
            }
            return personId;
        }

        /// <summary>
        /// Pastes the copied IDs as links to the same citation objects on Fact, skipping citations
        /// already linked there.
        /// </summary>
        internal void CreateDuplicateSourceLink()
        {
            if (WorkItem.RootWorkItem.State["CopiedSourceIDs"] != null)
            {
                bool haveCopiedSources = false;
                IList<SourceID> sources = (IList<SourceID>)WorkItem.RootWorkItem.State["CopiedSourceIDs"];
                // As in CopySource, several IDs get one outer multiple-attach command around the
                // per-item attach scopes.
                bool multiple = (sources.Count > 1);
                var factContainer = ResolveFactOwner(Fact);
                ISourceCommand multipleCommand = null;
                if (multiple)
                {
                    multipleCommand = SourceCommandCreator.Create<CommandAttachMultipleCitations>(factContainer, Fact);
                }
                try
                {
                    foreach (SourceID sourceId in sources)
                    {
                        ICitation sourceCitation = _dataManager.Citations.Get(sourceId);
                        
                        if (sourceCitation != null)
                        {
                            // Set before the duplicate check, so a list whose citations are all
                            // already linked still counts as having sources and the shared list is
                            // kept.
                            haveCopiedSources = true;
                            // A fresh plain-text format built per item, matching what the
                            // constructor builds for _plainTextFormatter.
                            RtfFormatInfo format = (RtfFormatInfo)CitationFormatInfo.Default.Clone();
                            format.Options &= ~RtfFormatInfo.FormatOptions.Rtf;
                            ICitationContainer container = Fact as ICitationContainer;
                            
                            // The already-linked warning is shown only when a single source was
                            // copied. With several, an already-linked source is skipped without a
                            // warning.
                            if (container.Citations.Get(sourceCitation.ID) != null)
                            {
                                string source = sourceCitation.ToString(format);
                                
                                // Example: pasting one ID that is already linked shows the
                                // warning; pasting three where one is already linked silently
                                // links the other two.
                                if (!multiple)
                                    MessageBox.Show(String.Format(GlobalStrings.LinkToObjectExistsFormat, Fact.Type.Label.ToLower(), source), GlobalStrings.LinkToSourceExistsCaption);
                            }
                            else
                            {
                                // Each new link has its own attach command and its own
                                // SourceLinkAdded event, nested inside the multiple-attach command
                                // when one exists.
                                using (SourceCommandCreator.Create<CommandAttachCitation>(factContainer, Fact))
                                {
                                    container.Citations.Attach(sourceCitation);
                                    EventExtensions.Raise(SourceLinkAdded, this, new EventArgs<IList<Tuple<ICitationContainer, ICitation>>>(new Tuple<ICitationContainer, ICitation>[] { Tuple.Create(container, sourceCitation) }));
                                }
                            }
                        }
                    }
                }
                finally
                {
                    multipleCommand?.Dispose();
                }

                if (!haveCopiedSources)
                {
                    WorkItem.RootWorkItem.State["CopiedSourceIDs"] = null;
                }
            }
        }
        #region Private Methods
        /// <summary>
        /// Attaches a chosen citation to fact unless that fact already holds a citation with the
        /// same ID, in which case it warns and returns null.
        /// </summary>
        private ICitation LinkSource(ICitation source, IFact fact)
        {
            ICitationContainer container = fact as ICitationContainer;

            // check to see if source already exists for fact
            if (container.Citations.Get (source.ID) != null)
            {
                // Uses the plain-text formatter so the warning shows readable text rather than RTF
                // markup.
                string citationText = source.ToString (_plainTextFormatter);
                MessageBox.Show (String.Format (GlobalStrings.LinkToObjectExistsFormat, fact.Type.Label.ToLower (), citationText), GlobalStrings.LinkToSourceExistsCaption);
                return null;
            }

            using (SourceCommandCreator.Create<CommandAttachCitation>(ResolveFactOwner(fact), fact))
            {
                // The returned value from Attach, not the argument, is what gets published,
                // selected and returned.
                source = container.Citations.Attach(source);
                EventExtensions.Raise(SourceLinkAdded, this, new EventArgs<IList<Tuple<ICitationContainer, ICitation>>>(new Tuple<ICitationContainer, ICitation>[] { Tuple.Create(container, source) }));
            }

            // Only selects; unlike AddSource there is no DisplaySources call here.
            View.SelectSource (source);

            return source;
        }
        #endregion

        /// <summary>
        /// Besides the AddSource guards, linking needs at least one citation in the data service
        /// and an active work item; null is returned on every failed guard, empty selection or
        /// duplicate.
        /// </summary>
        internal ICitation LinkSource(IFact fact)
        {
            if (!IsReadOnly() && 0 < DataService.Citations.Count && fact != null && FactContainer != null)
            {
                if (WorkItem.Status == WorkItemStatus.Active)
                {
                    WorkItem activeItem = (WorkItem.Services.Get<IWorkItemActivationService>() as WorkItemActivationService).ActiveWorkItem;

                    ICitation newSource = null;

                    using (new VolatileState(activeItem.State))
                    {
                        // Both selections are cleared so that only a citation chosen during this
                        // command run is picked up.
                        activeItem.State["SelectedCitation"] = null;
                        activeItem.State["SelectedMedia"] = null;
                        activeItem.Commands["LinkSourceCitation"].Execute();
                        newSource = activeItem.State["SelectedCitation"] as ICitation;
                    }
                    if (newSource != null)
                    {
                        // Delegates the duplicate check, attach, publish and select to the private
                        // overload.
                        return LinkSource(newSource, fact);
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Opens the rating dialog for a citation's evidence fields and writes the edited values
        /// back to the citation.
        /// </summary>
        internal void RateSource(IFact fact, ICitation sourceCitation) 
        {

            // The ID and display text are read before the IEvidence check, so sourceCitation must
            // be non-null even when it is not evidence.
            int? sourceId = (int)sourceCitation.ID;
            string sourceName = sourceCitation.ToString();
            IEvidence evidence = sourceCitation as IEvidence;

            if (evidence == null)
                return;
            // The command scope opens before the read-only test, so in read-only mode it is
            // created and disposed with nothing changed inside it.
            using (SourceCommandCreator.Create<CommandRateSource>(sourceId, sourceName))
            {
                if (!IsReadOnly())
                {
                    WorkItem activeItem = (WorkItem.Services.Get<IWorkItemActivationService>() as WorkItemActivationService).ActiveWorkItem;
                    ControlledWorkItem<RateSourceController> rateSource = WorkItem.WorkItems.AddNew<ControlledWorkItem<RateSourceController>>();
                    // The dialog edits a detached EvidenceData copy, so the citation is only
                    // changed by the copy-back below.
                    EvidenceData data = new EvidenceData
                    {
                        Calculated = evidence.Calculated,
                        Clear = evidence.Clear,
                        Direct = evidence.Direct,
                        Justification = evidence.Justification,
                        Original = evidence.Original,
                        Primary = evidence.Primary,
                        Score = evidence.Score,
                        Footnote = (evidence as ICitation).Footnote
                    };
                    
                    // An empty footnote is replaced by the citation's own text for display;
                    // Footnote is not among the fields copied back.
                    if (string.IsNullOrEmpty(data.Footnote))
                    {
                        data.Footnote = (evidence as ICitation).ToString();
                    }

                    // Context labels come from the presenter's FactContainer and Fact, while the
                    // fact argument is passed through as the rated fact.
                    rateSource.Controller.InitRateSourceView(data, FactContainer.ToString(), fact, Fact.Type.Label);
                    rateSource.Run();

                    // Reactivates the work item that was active before the rating work item ran,
                    // before its results are read.
                    activeItem.Activate();

                    using (new PublishBehavior(this, WorkItem))
                    {
                        // Every evidence field except Footnote is overwritten with the dialog's
                        // values, including ones the user did not change.
                        data = rateSource.Controller.GetEvidenceData();
                        evidence.Calculated = data.Calculated;
                        evidence.Clear = data.Clear;
                        evidence.Direct = data.Direct;
                        evidence.Justification = data.Justification;
                        evidence.Original = data.Original;
                        evidence.Primary = data.Primary;
                        evidence.Score = data.Score;
                    }
                    // Publishes SourceCitationEdited, which HandleSourceChanged also subscribes to
                    // for redraw and selection.
                    this.SourcesTabSourceUpdated(evidence as ICitation);
                }
            }            
        }

        internal void EditSource(ICitation source)
        {
            if (!IsReadOnly() && Fact != null && FactContainer != null)
            {
                // Uses the Get overload with true and tolerates a missing active work item by
                // doing nothing.
                WorkItem activeItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>(true))?.ActiveWorkItem;
                if (activeItem != null)
                {
                    using (new VolatileState(activeItem.State))
                    {
                        activeItem.State["addEditSourceObjectName"] = FactContainer.ToString();
                        activeItem.State["addEditSourceFactName"]
                            = Fact.Type?.ToString() ?? string.Empty;
                        activeItem.State["SelectedCitation"] = source;
                        // The command's Status is forced to Enabled immediately before Execute.
                        activeItem.Commands["EditSourceCitation"].Status = CommandStatus.Enabled;
                        activeItem.Commands["EditSourceCitation"].Execute();
                    }
                }
            }
        }

        /// <summary>
        /// Unlinks a citation from a container after confirmation, then offers to delete the
        /// citation itself when nothing else references it.
        /// </summary>
        internal void DeleteSource(ICitationContainer container, ICitation source)
        {
            IFact fact = container as IFact;
            // The container is treated as a fact owned by a fact container; the owner only labels
            // the command and message.
            IFactContainer factContainer = (fact as IOwned).Owner as IFactContainer;
            const int ConfirmDeleteLine = 512;
            string sourceText = source?.ToString(_plainTextFormatter) ?? string.Empty;
            
            // Example: a 700-character citation text is cut to its first 512 characters, followed
            // by a new line and "...".
            if (sourceText.Length > ConfirmDeleteLine)
            {
                sourceText = sourceText.Substring(0, ConfirmDeleteLine) + Environment.NewLine + "...";
            }
            
            if (DialogResult.Yes == MessageBox.Show(
                    string.Format(
                        GlobalStrings.DeleteSourceLinkConfirmation,
                        "\r\r" + sourceText,
                        fact?.Type?.ToString() ?? string.Empty,
                        factContainer?.ToString() ?? string.Empty),
                GlobalStrings.UnlinkSourcePersonPlaceTitle,
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question))
            {
                IList<ICitation> backReferences;

                using (SourceCommandCreator.Create<CommandDetachCitation>(factContainer, fact))
                {
                    // The detach and its SourceLinkDeleted event share one CommandDetachCitation
                    // scope.
                    container.Citations.Detach(source);
                    if (SourceLinkDeleted != null)
                    {
                        // The event reports the presenter's Fact as the container, not the
                        // container argument.
                        EventExtensions.Raise(SourceLinkDeleted, this, new EventArgs<Tuple<ICitationContainer, ICitation>>(Tuple.Create<ICitationContainer, ICitation>(Fact as ICitationContainer, source)));
                    }
                }

                // References are counted after the detach, so an empty list means the just-removed
                // link was the last one.
                backReferences = DataService.Citations.GetReferences(source).ToList();
                if (backReferences == null || backReferences.Count == 0)
                {
                    // Declining this second prompt leaves the citation in the data service with no
                    // links.
                    if (DialogResult.Yes == MessageBox.Show(GlobalStrings.RemoveUnlinkedCitationMessage, GlobalStrings.RemoveUnlinkedCitationCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        // The delete command is labelled with the citation's ID and text, taken
                        // before the citation is removed.
                        using (SourceCommandCreator.Create<CommandDeleteCitation>((int?)(int)source.ID, source.ToString()))
                        {
                            CitationData sourceInfo = DataService.Citations.Delete(source);
                            if (SourceDeleted != null)
                            {
                                // Published with Global scope as a one-element array of the
                                // CitationData returned by Delete.
                                EventExtensions.Raise(SourceDeleted, this, new EventArgs<CitationData[]>(new CitationData[] { sourceInfo }));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Re-publishes an updated citation as SourceCitationEdited so the tab and other
        /// subscribers redraw and select it.
        /// </summary>
        internal void SourcesTabSourceUpdated(ICitation source) 
        {
            EventExtensions.Raise(SourceChanged, this, new EventArgs<ICitation>(source));
        }

        #endregion

        #region Event handlers
        [EventSubscription("GlobalRefresh", ThreadOption.UserInterface)]
        public void HandleRefresh(object sender, System.EventArgs e)
        {
            // Don't bother to refresh if you didn't change anything.
            if ((e is EventArgs<RefreshType>) && (e as EventArgs<RefreshType>).Data == RefreshType.None)
                return;

            // Same rule as every handler below: redraw now when active, otherwise defer to the
            // next activation through _isDirty.
            if (WorkItem.Status == WorkItemStatus.Active)
            {
                View.DisplaySources(Fact, true);
            }
            else
            {
                _isDirty = true;
            }
        }

        [EventSubscription("MasterSourceChanged", ThreadOption.UserInterface)]
        public void HandleMasterSourceChanged(object sender, EventArgs<IMasterSource> e)
        {
            if (WorkItem.Status == WorkItemStatus.Active)
            {
                View.DisplaySources(Fact, true);
            }
            else
            {
                _isDirty = true;
            }
        }

        [EventSubscription("MasterSourceAdded", ThreadOption.UserInterface)]
        public void HandleMasterSourceAdded(object sender, EventArgs<IMasterSource> e)
        {
            if (WorkItem.Status == WorkItemStatus.Active)
            {
                View.DisplaySources(Fact, true);
            }
            else
            {
                _isDirty = true;
            }
        }

        [EventSubscription("SourceCitationEdited", ThreadOption.UserInterface)]
        [EventSubscription("SourceCitationRated", ThreadOption.UserInterface)]
        public void HandleSourceChanged(object sender, EventArgs<ICitation> e)
        {
            if (WorkItem.Status == WorkItemStatus.Active)
            {
                View.DisplaySources(Fact, true);
                // After the redraw, the edited or rated citation is selected again.
                View.SelectSource(e.Data);
            }
            else
            {
                _isDirty = true;
            }
        }
        [EventSubscription("MasterRepositoryDeleted", ThreadOption.UserInterface)]
        [EventSubscription("SourceCitationDeleted", ThreadOption.UserInterface)]
        public void HandleSourceDeleted(object sender, System.EventArgs e)
        {
            if (WorkItem.Status == WorkItemStatus.Active)
            {
                View.DisplaySources(Fact, true);
            }
            else
            {
                _isDirty = true;
            }
        }

        [EventSubscription("SourceLinkAdded", ThreadOption.UserInterface)]
        public void HandleSourceLinkAdded(object sender, EventArgs<IList<Tuple<ICitationContainer, ICitation>>> e)
        {
            // Picks the last pair whose container is not a fact, or matches this Fact's ID, or any
            // pair when this presenter has no Fact. Example: [(factA, c1), (factB, c2)] with Fact
            // being factA selects c1; with Fact being factC nothing matches and the event is
            // ignored.
            ICitation source = (e.Data.LastOrDefault (p => (!(p.Item1 is IFact) || Fact == null || (p.Item1 as IFact).ID == Fact.ID)))?.Item2;
            if (source != null) 
            {
                if (WorkItem.Status == WorkItemStatus.Active)
                {
                    View.DisplaySources(Fact, true);
                    View.SelectSource(source);
                }
                else
                {
                    _isDirty = true;
                }
            }
        }

        [EventSubscription("SourceCitationAdded", ThreadOption.UserInterface)]
        public void HandleSourceAdded(object sender,EventArgs<ICitation> e)
        {
            // Ignores its own publications and reacts only if the shown fact still exists in the
            // data service.
            if (sender != this && Fact != null && _dataManager.Facts.Get(Fact.ID) != null)
            {
                if (WorkItem.Status == WorkItemStatus.Active)
                {
                    View.DisplaySources(Fact, true);
                    View.SelectSource(e.Data);
                }
                else
                {
                    _isDirty = true;
                }
            }
        }

        [EventSubscription("SourceLinkDeleted", ThreadOption.UserInterface)]
        public void HandleSourceLinkDeleted(object sender, EventArgs<Tuple<ICitationContainer, ICitation>> e)
        {
            IFact fact = e.Data.Item1 as IFact;
            // Reacts when the unlinked container is not a fact, when no fact is shown, or when the
            // unlinked fact is the one shown.
            if (fact == null || Fact == null || fact.ID == Fact.ID)
            {
                if (WorkItem.Status == WorkItemStatus.Active)
                {
                    View.DisplaySources(Fact, true);
                }
                else
                {
                    _isDirty = true;
                }
            }
        }

        [EventSubscription("MediaChanged", ThreadOption.UserInterface)]
        public void HandleMediaObjectChanged(object sender, EventArgs<Tuple<MediaEventArgs,bool>> e)
        {
            // Media events follow the same active-or-dirty rule as source events.
            if (WorkItem.Status == WorkItemStatus.Active)
            {
                View.DisplaySources(Fact, true);
            }
            else
            {
                _isDirty = true;
            }
        }

        [EventSubscription("MediaAdded", ThreadOption.UserInterface)]
        public void HandleMediaObjectAdded(object sender, MediaEventArgs e)
        {
            if (WorkItem.Status == WorkItemStatus.Active)
            {
                View.DisplaySources(Fact, true);
            }
            else
            {
                _isDirty = true;
            }
        }

        [EventSubscription("MediaLinkAdded", ThreadOption.UserInterface)]
        public void HandleMediaLinkAdded(object sender, MediaEventArgs e)
        {
            if (WorkItem.Status == WorkItemStatus.Active)
            {
                View.DisplaySources(Fact, true);
            }
            else
            {
                _isDirty = true;
            }
        }

        [EventSubscription("MediaLinkDeleted", ThreadOption.UserInterface)]
        public void HandleMediaLinkDeleted(object sender, MediaEventArgs e)
        {
            if (WorkItem.Status == WorkItemStatus.Active)
            {
                View.DisplaySources(Fact, true);
            }
            else
            {
                _isDirty = true;
            }
        }
        [EventSubscription("MediaDeleted", ThreadOption.UserInterface)]
        public void HandleMediaObjectDeleted(object sender, MediaEventArgs e)
        {
            if (WorkItem.Status == WorkItemStatus.Active)
            {
                View.DisplaySources(Fact, true);
            }
            else
            {
                _isDirty = true;
            }
        }

        #endregion

        /// <summary>
        /// Runs the usage view for one citation; this has no read-only guard.
        /// </summary>
        internal void ShowSourceUsage(ICitation source)
        {
            WorkItem activeItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
            
            using (new VolatileState(activeItem.State))
            {
                activeItem.State["SelectedCitation"] = source;
                activeItem.Commands["ViewCitationUsage"].Execute();
            }
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void HandleProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            // Passed straight to the view without the active-or-dirty check the other handlers
            // use.
            View.PreferencesChanged(e.Data);
        }

        internal bool IsReadOnly()
        {
            // Read from the service on each call, so a change of read-only state is seen by the
            // next action.
            return WorkItem.Services.Get<IDataService>().IsReadOnly;
        }

        #region Private methods

        /// <summary>
        /// Runs the replace wizard through the root work item's State and Commands rather than the
        /// active work item's, with no read-only guard.
        /// </summary>
        internal void ReplaceSource(ICitation iCitation)
        {
            using (new VolatileState(WorkItem.RootWorkItem.State))
            {
                WorkItem.RootWorkItem.State["SelectedCitation"] = iCitation;
                // launch the wizard to replace the source
                WorkItem.RootWorkItem.Commands["ReplaceCitation"].Execute();
            }
        }

        private IFactContainer ResolveFactOwner(IFact fact)
        {
            // Falls back to the selected person when the fact has no owning fact container; the
            // result can still be null if no IPerson is selected.
            var factContainer = (fact as IOwned)?.Owner as IFactContainer;
            if (factContainer == null)
            {
                factContainer = WorkItem.RootWorkItem.State["SelectedPerson"] as IPerson;
            }

            return factContainer;
        }

        #endregion
    }
}
