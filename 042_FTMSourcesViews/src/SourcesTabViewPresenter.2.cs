using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using System;
using System.Windows.Forms;
using FTM.Data;
using FTM.Data.Commands.Sources;
using FTM.Sources.AddEditSourceDialog;
using FTM.Sources.MapDialog;
using FTM.Sources.RateSource;
using FTM.Sources.SourceMediaDialog;
using FTM.Sources.UsageReport.View;
using FTM.UI.Common;

using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.GedcomX.Model;
using TaldaTor.Shared.Interfaces;
using Action = System.Action;
using IDataService = TaldaTor.Shared.Interfaces.IDataService;
using FTM.Sources.ToolWindows;

namespace FTM.Sources.Views
{
    /// <summary>
    /// Provides presentation tier services for the Citations Tab user control
    /// </summary>
    public class SourcesTabViewPresenter : Presenter<ISourcesTabView>
    {
        #region member variables

        /// <summary>
        /// Reference to the citation collection associated with the view
        /// </summary>
        private ICitationContainer _container;
        /// <summary>
        /// Plain text citation formatter
        /// </summary>
        private RtfFormatInfo _plainTextFormatter;
        /// <summary>
        /// Set when a refresh-triggering event arrives while the work item is inactive;
        /// WorkItem_Activated consumes it so the list is redrawn once on return instead of on every
        /// event.
        /// </summary>
        private bool _isDirty;
        /// <summary>
        /// Reference to the data manager
        /// </summary>
        private IDataService _dataManager;
        #endregion

        /// <summary>
        /// Constructor for Citations Tab View Presentation Layer Class
        /// </summary>
        public SourcesTabViewPresenter()
            : base()
        {
            // The default citation format is cloned so that clearing an option below affects only
            // this presenter's copy and not the shared default.
            _plainTextFormatter = (RtfFormatInfo)CitationFormatInfo.Default.Clone();

            // Turn linefeed encoding off 
            _plainTextFormatter.Options &= ~RtfFormatInfo.FormatOptions.SourcesLineFeed;
        }

        #region public events

        /// <summary>
        /// Event raised when a citation is changed
        /// </summary>
        [EventPublication(EventTopicNames.SourceCitationEdited, PublicationScope.WorkItem)]
        public event EventHandler<EventArgs<ICitation>> SourceChanged;

        /// <summary>
        /// Event raised when citation is added to a container
        /// </summary>
        [EventPublication("SourceLinkAdded", PublicationScope.WorkItem)]
        public event EventHandler<EventArgs<Tuple<ICitationContainer, ICitation>>> SourceLinkAdded;

        /// <summary>
        /// Event raised when citation is removed from a container
        /// </summary>
        [EventPublication("SourceLinkDeleted", PublicationScope.WorkItem)]
        public event EventHandler<EventArgs<Tuple<ICitationContainer, ICitation>>> SourceLinkDeleted;

        /// <summary>
        /// Event raised when citation is deleted from the document
        /// </summary>
        [EventPublication(EventTopicNames.SourceCitationDeleted, PublicationScope.Global)]
        public event EventHandler<EventArgs<CitationData>> SourceDeleted;

        #endregion
        #region public properties

        /// <summary>
        /// Gets/sets the reference to the citation container associated with the view
        /// </summary>
        public ICitationContainer CitationContainer
        {
            get  { return _container; }
            set  { _container = value; }
        }

        public override void OnBuiltUp(string id)
        {
            // Activation hooks drive both enabling the view and the deferred refresh; they are
            // removed again in OnTearingDown so the torn-down presenter is not kept alive by the
            // work item.
            WorkItem.Activated += WorkItem_Activated;
            WorkItem.Deactivated += WorkItem_Deactivated;

            base.OnBuiltUp(id);
        }

        private void WorkItem_Deactivated(object sender, EventArgs e)
        {
            View.Enable(false);
        }

        private void WorkItem_Activated(object sender, EventArgs e)
        {
            View.Enable(true);
            // The refresh happens before the flag is cleared, and the flag is cleared whether or
            // not a refresh was needed, so each burst of events while inactive yields at most one
            // redraw.
            if (_isDirty)
                View.DisplaySources(Fact, true);
            _isDirty = false;
        }

        public override void OnTearingDown()
        {
            WorkItem.Activated -= WorkItem_Activated;
            WorkItem.Deactivated -= WorkItem_Deactivated;

            base.OnTearingDown();
        }

        [ServiceDependency]
        public IDataService DataService
        {
            get { return _dataManager; }
            set { _dataManager = value; }
        }

        /// <summary>
        /// Null when the current container is not a fact, the fact is not owned, or its owner does
        /// not hold facts; several actions return early on this null.
        /// </summary>
        public IFactContainer FactContainer => (Fact as IOwned)?.Owner as IFactContainer;

        /// <summary>
        /// Null whenever the assigned citation container is not a fact, even though
        /// CitationContainer itself is set.
        /// </summary>
        public IFact Fact => _container as IFact;
        #endregion

        internal void AddSource(IFact fact)
        {
            // Returns without showing the dialog in read-only mode or when there is no fact or
            // owning fact container, because the dialog state below needs the owner and fact
            // names.
            if (IsReadOnly() || fact == null || FactContainer == null) return;

            // Dialog commands and their state live on the currently active work item rather than
            // on this presenter's own work item.
            var activeWorkItem = (WorkItem.Services.Get<IWorkItemActivationService>() as WorkItemActivationService).ActiveWorkItem;
            ICitation citation = null;

            // Get dialog box references
            using (new VolatileState(activeWorkItem.State))
            {
                activeWorkItem.State["addEditSourceObjectName"] = FactContainer.ToString();
                activeWorkItem.State["addEditSourceFactName"] = Fact.Type.ToString();
                // The selection slots are cleared first so that a cancelled dialog leaves null
                // behind instead of a citation from an earlier use.
                activeWorkItem.State["SelectedCitation"] = null;
                activeWorkItem.RootWorkItem.State["SelectedMasterSource"] = null;

                // Show the dialog box
                activeWorkItem.Commands["AddSourceCitation"].Execute();

                // retrieve vars 
                citation = activeWorkItem.State["SelectedCitation"] as ICitation;
            }

            // Add to our collection
            if (citation != null)
            {
                var container = fact as ICitationContainer;
                // Attaching and announcing happen inside the command scope so both belong to the
                // same undoable attach operation.
                using (new CommandAttachCitation(container))
                {
                    container.Citations.Attach(citation);

                    SourceLinkAdded?.Invoke(this, new EventArgs<Tuple<ICitationContainer, ICitation>>(
                        new Tuple<ICitationContainer, ICitation>(container, citation)));
                }

                // Refresh UI
                View.DisplaySources(fact, true);
                // Selection follows the redraw because DisplaySources rebuilds the list and would
                // otherwise drop the selection.
                View.SelectSource(citation);
            }
        }

        /// <summary>
        /// Stored on the root work item so the copied id is shared by every tab; an empty slot
        /// reads as the default SourceID, and only a valid id raises SourceIDCopied.
        /// </summary>
        public SourceID CopiedSourceID
        {
            get
            {
                return WorkItem.RootWorkItem.State["CopiedSourceID"] != null ? (SourceID) WorkItem.RootWorkItem.State["CopiedSourceID"] : default(SourceID);
            }
            set
            {
                WorkItem.RootWorkItem.State["CopiedSourceID"] = value;
                if (value.IsValid)
                    SourceIDCopied?.Invoke(this, new EventArgs<SourceID>(value));
            }
        }

        [EventPublication("SourceIDCopied", PublicationScope.Global)]
        public event EventHandler<EventArgs<SourceID>> SourceIDCopied;

        /// <summary>
        /// Pastes a new copy of the previously copied citation onto the current fact, as opposed to
        /// CreateDuplicateSourceLink, which links the same citation again.
        /// </summary>
        internal void CopySource()
        {
            if (WorkItem.RootWorkItem.State["CopiedSourceID"] == null)
                return;

            // If the copied citation no longer exists, the stored id is cleared so later paste
            // attempts stop looking for it.
            var source = _dataManager.Citations.Get((SourceID)WorkItem.RootWorkItem.State["CopiedSourceID"]);
            if (source == null)
            { 
                // clear the copy if it has been deleted
                WorkItem.RootWorkItem.State["CopiedSourceID"] = null;
                return;
            }

            // Create the duplicate
            using (new CommandCopyCitation())
            {
                // The copy replaces the local reference, so the selection and the event below
                // refer to the new citation, not the original.
                source = BusinessRules.CopyCitation(Fact as ICitationContainer, source);
                SelectSource(source); // Show it in the property grid

                // Add to the collection
                SourceLinkAdded?.Invoke(this, new EventArgs<Tuple<ICitationContainer, ICitation>>(
                    new Tuple<ICitationContainer, ICitation>(Fact as ICitationContainer, source)));
            }
        }

        /// <summary>
        /// Links the copied citation itself to the current fact; nothing is attached when the fact
        /// already links it, and the user is told instead.
        /// </summary>
        internal void CreateDuplicateSourceLink()
        {
            if (WorkItem.RootWorkItem.State["CopiedSourceID"] == null)
                return;

            var source = _dataManager.Citations.Get((SourceID)WorkItem.RootWorkItem.State["CopiedSourceID"]);
            if (source == null)
            {
                // clear the copy if it has been deleted
                WorkItem.RootWorkItem.State["CopiedSourceID"] = null;
                return;
            }

            // Create the duplicate
            var format = (RtfFormatInfo)CitationFormatInfo.Default.Clone();
            format.Options &= ~RtfFormatInfo.FormatOptions.SourcesLineFeed;
            // Duplicate links are refused; the message shows the citation as plain text because
            // line-feed encoding was cleared from the format.
            if ((Fact as ICitationContainer).Citations.Get(source.ID) != null)
            {
                var text = source.ToString(format);
                MessageBox.Show(string.Format(GlobalStrings.LinkToObjectExistsFormat, Fact.Type.Label.ToLower(), text),
                                GlobalStrings.LinkToSourceExistsCaption);
                return;
            }
            // Attach citation and raise event 
            using (new CommandAttachCitation(Fact as ICitationContainer))
            {
                (Fact as ICitationContainer).Citations.Attach(source);
                SourceLinkAdded?.Invoke(this, new EventArgs<Tuple<ICitationContainer, ICitation>>(
                    new Tuple<ICitationContainer, ICitation>(Fact as ICitationContainer, source)));
            }
        }

        /// <summary>
        /// Shared by the link dialog path; returns null when the fact already holds this citation,
        /// otherwise the instance returned by Attach, which may differ from the one passed in.
        /// </summary>
        private ICitation LinkSource(ICitation source, IFact fact)
        {
            var citationContainer = fact as ICitationContainer;
            if (citationContainer.Citations.Get(source.ID) != null)
            {
                var text = source.ToString(_plainTextFormatter);
                MessageBox.Show(string.Format(GlobalStrings.LinkToObjectExistsFormat, fact.Type.Label.ToLower(), text),
                                 GlobalStrings.LinkToSourceExistsCaption);
                return null;
            }

            // Attach citation and raise event 
            using (new CommandAttachCitation(citationContainer))
            {
                source = citationContainer.Citations.Attach(source);
                SourceLinkAdded?.Invoke(this, new EventArgs<Tuple<ICitationContainer, ICitation>>(
                    new Tuple<ICitationContainer, ICitation>(citationContainer, source)));
            }

            // Refresh UI
            View.SelectSource(source);
            return source;
        }

        internal ICitation LinkSource(IFact fact)
        {
            // Returns null when there are no citations at all to choose from, as well as in
            // read-only mode or without a fact and owner.
            if (IsReadOnly() || DataService.Citations.Count == 0 || fact == null || FactContainer == null) return null; // no existing sources

            // The link dialog is only opened while this work item is active; otherwise null is
            // returned without prompting.
            if (WorkItem.Status == WorkItemStatus.Active)  // Opening another dialog as a child link causes problems 
            {
                var activeWorkItem = (WorkItem.Services.Get<IWorkItemActivationService>() as WorkItemActivationService).ActiveWorkItem;
                // Get dialog box references
                ICitation citation = null;
                using (new VolatileState(activeWorkItem.State))
                {
                    // Both selection slots are cleared so a cancelled dialog yields null rather
                    // than an earlier pick.
                    activeWorkItem.State["SelectedCitation"] = null;
                    activeWorkItem.State["SelectedMedia"] = null;

                    // Show the dialog box
                    activeWorkItem.Commands["LinkSourceCitation"].Execute();

                    // retrieve vars 
                    citation = activeWorkItem.State["SelectedCitation"] as ICitation;
                }
                // Add to our collection
                if (citation != null)
                    return LinkSource(citation, fact);
            }
            return null;
        }

        internal void RateSource(IFact fact, IEvidence citation)
        {
            // The citation argument is expected to be an ICitation as well; its footnote and text
            // are read through that cast.
            if (IsReadOnly()) return;

            var activeWorkItem = (WorkItem.Services.Get<IWorkItemActivationService>() as WorkItemActivationService).ActiveWorkItem;

            // Show RateSourceView
            var rateSourceSmartPart = WorkItem.WorkItems.AddNew<ControlledWorkItem<RateSourceController>>();

            var evidenceData = new EvidenceData
            {
                Calculated = citation.Calculated,
                Clear = citation.Clear,
                Direct = citation.Direct,
                Justification = citation.Justification,
                Original = citation.Original,
                Primary = citation.Primary,
                Score = citation.Score,
                Footnote = (citation as ICitation).Footnote
            };
            // When the citation has no footnote, its default text stands in so the rating dialog
            // still shows something recognizable.
            if (string.IsNullOrEmpty(evidenceData.Footnote))
                evidenceData.Footnote = (citation as ICitation).ToString();
            rateSourceSmartPart.Controller.InitRateSourceView(evidenceData, FactContainer.ToString(), fact,
                                                              Fact.Type.Label);

            // Show the dialog
            rateSourceSmartPart.Run();

            // Activate the main form
            activeWorkItem.Activate();

            // Writes to the evidence fields happen under PublishBehavior on this work item, and
            // the single SourceChanged event is raised afterwards once all fields are set.
            using (new PublishBehavior(this, WorkItem))
            {
                // Get the data back from the call
                var newEvidenceData = rateSourceSmartPart.Controller.GetEvidenceData();
                citation.Calculated = newEvidenceData.Calculated;
                citation.Clear = newEvidenceData.Clear;
                citation.Direct = newEvidenceData.Direct;
                citation.Justification = newEvidenceData.Justification;
                citation.Original = newEvidenceData.Original;
                citation.Primary = newEvidenceData.Primary;
                citation.Score = newEvidenceData.Score;
            }

            // Raised even if the dialog returned the original values, so listeners always refresh
            // after a rating.
            SourcesTabSourceUpdated(citation as ICitation);
        }

        internal void EditSource(ICitation source)
        {
            if (IsReadOnly() || Fact == null || FactContainer == null) return;

            // Unlike the other dialog paths, this lookup tolerates a missing service or a
            // non-WorkItemActivationService and then does nothing.
            var activeWorkItem = (WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService)?.ActiveWorkItem;
            if (activeWorkItem != null)
                // Get dialog box references
                using (new VolatileState(activeWorkItem.State))
                {
                    activeWorkItem.State["addEditSourceObjectName"] = FactContainer.ToString();
                    // The trailing space after the fact type is part of the value placed in dialog
                    // state; the add path stores the type without it.
                    activeWorkItem.State["addEditSourceFactName"] = Fact.Type + " ";
                    activeWorkItem.State["SelectedCitation"] = source;

                    // Show the dialog box
                    activeWorkItem.Commands["EditSourceCitation"].Status = CommandStatus.Enabled;
                    activeWorkItem.Commands["EditSourceCitation"].Execute();
                }
        }

        internal void DeleteSource(ICitationContainer container, ICitation source)
        {
            var fact = container as IFact;
            var owner = (fact as IOwned)?.Owner;
            // A null source produces empty text in the prompt rather than an exception while
            // formatting.
            var text = source?.ToString(_plainTextFormatter) ?? string.Empty;
            // Text over 512 characters is cut to the first 512 and followed by an ellipsis line,
            // keeping the confirmation box a usable size; a 600-character citation shows 512
            // characters plus "...".
            if (text.Length > 512)
                text = text?.Substring(0, 512) + Environment.NewLine + "..."; // truncate very long source text
            if (MessageBox.Show(string.Format(GlobalStrings.DeleteSourceLinkConfirmation, "\r\r" + text, fact?.Type?.ToString() ?? string.Empty, owner?.ToString() ?? string.Empty),
                GlobalStrings.UnlinkSourcePersonPlaceTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                using (new CommandDeleteCitation())
                {
                    // The link is removed first so the reference count below no longer includes
                    // this container.
                    container.Citations.Detach(source);
                    SourceLinkDeleted?.Invoke(this, new EventArgs<Tuple<ICitationContainer, ICitation>>(
                        new Tuple<ICitationContainer, ICitation>(Fact as ICitationContainer, source)));

                    // When no other object still references the citation, the user is offered a
                    // second prompt to delete it from the file entirely; a null reference list
                    // counts as zero.
                    if ((_dataManager.Citations.GetReferences(source)?.Count ?? 0) == 0 && MessageBox.Show(GlobalStrings.RemoveUnlinkedCitationMessage,
                        GlobalStrings.RemoveUnlinkedCitationCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        using (new CommandDeleteCitation())
                        {
                            // The event carries the data returned by Delete, so listeners receive
                            // a record of the citation after it is gone.
                            SourceDeleted?.Invoke(this, new EventArgs<CitationData>(_dataManager.Citations.Delete(source)));
                        }
                    }
                }
            }
        }

        internal void SourcesTabSourceUpdated(ICitation source)
        {
            SourceChanged?.Invoke(this, new EventArgs<ICitation>(source));
        }


        #region event handlers
        /// <summary>
        /// Event handler for the GlobalRefresh event - refreshes the citation list
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        [EventSubscription(EventTopicNames.GlobalRefresh, ThreadOption.UserInterface)]
        public void HandleRefresh(object sender, EventArgs e)
        {
            // Refreshes requested during a critical transition are ignored entirely, not deferred,
            // so no dirty flag is set for them.
            if (e is EventArgs<RefreshType> && (e as EventArgs<RefreshType>).Data == RefreshType.InCriticalTransition)
                return;
            // Refresh the display from the card
            if (WorkItem.Status == WorkItemStatus.Active)
                View.DisplaySources(Fact, true);
            else
                _isDirty = true;
        }

        [EventSubscription(EventTopicNames.MasterSourceChanged, ThreadOption.UserInterface)]
        public void HandleMasterSourceChanged(object sender, EventArgs<IMasterSource> e)
        {
            // Refresh the display from the data manager
            if (WorkItem.Status == WorkItemStatus.Active)
                View.DisplaySources(Fact, true);
            else
                _isDirty = true;
        }

        [EventSubscription(EventTopicNames.MasterSourceAdded, ThreadOption.UserInterface)]
        public void HandleMasterSourceAdded(object sender, EventArgs<IMasterSource> e)
        {
            // Refresh the display from the data manager
            if (WorkItem.Status == WorkItemStatus.Active)
                View.DisplaySources(Fact, true);
            else
                _isDirty = true;
        }

        /// <summary>
        /// Event handler for the SourceCitationEdited event - refreshes the citation list in the view
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        [EventSubscription(EventTopicNames.SourceCitationEdited, ThreadOption.UserInterface)]
        [EventSubscription(EventTopicNames.SourceCitationRated, ThreadOption.UserInterface)]
        public void HandleSourceChanged(object sender, EventArgs<ICitation> e)
        {
            // The edited citation is reselected after the redraw so the user's selection survives
            // the rebuild.
            if (WorkItem.Status == WorkItemStatus.Active)
            {
                // Refresh the display from the card
                View.DisplaySources(Fact, true);
                // Keep the current source selected
                View.SelectSource(e.Data);
            }
            else
                _isDirty = true;
        }

        [EventSubscription(EventTopicNames.MasterRepositoryDeleted, ThreadOption.UserInterface)]
        [EventSubscription(EventTopicNames.SourceCitationDeleted, ThreadOption.UserInterface)]
        public void HandleSourceDeleted(object sender, EventArgs e)
        {
            if (WorkItem.Status == WorkItemStatus.Active)
                View.DisplaySources(Fact, true);
            else
                _isDirty = true;
        }

        /// <summary>
        /// Event handler for the SourceLinkAdded event - refreshes the citation list
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        [EventSubscription("SourceLinkAdded", ThreadOption.UserInterface)]
        public void HandleSourceLinkAdded(object sender, EventArgs<Tuple<ICitationContainer, ICitation>> e)
        {
            var theFact = e.Data.Item1 as IFact;
            // Refreshes only when the event concerns the shown fact, or when either side is not a
            // fact and so cannot be compared.
            if (theFact == null || Fact == null || theFact.ID == Fact.ID)
            {
                if (WorkItem.Status == WorkItemStatus.Active)
                {
                    // Refresh the display from the card
                    View.DisplaySources(Fact, true);
                    // Select the new source
                    View.SelectSource(e.Data.Item2);
                }
                else
                    _isDirty = true;
            }
        }

        /// <summary>
        /// Event handler for the SourceCitationAdded event - refreshes the citation list if the fact is in our collection
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        [EventSubscription(EventTopicNames.SourceCitationAdded, ThreadOption.UserInterface)]
        public void HandleSourceAdded(object sender, EventArgs<ICitation> e)
        {
            // Events raised by this presenter are skipped, and the refresh applies only while the
            // shown fact still exists in the data service.
            if (sender != this && Fact != null && _dataManager.Facts.Get(Fact.ID) != null)
            {
                if (WorkItem.Status == WorkItemStatus.Active)
                {
                    // Refresh the display from the card
                    View.DisplaySources(Fact, true);
                    // Select the new source
                    View.SelectSource(e.Data);
                }
                else
                    _isDirty = true;
            }
        }

        /// <summary>
        /// Event handler for the SourceLinkDeleted event - removes the citation from the UI
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        [EventSubscription("SourceLinkDeleted", ThreadOption.UserInterface)]
        public void HandleSourceLinkDeleted(object sender, EventArgs<Tuple<ICitationContainer, ICitation>> e)
        {
            var theFact = e.Data.Item1 as IFact;
            // Same fact filter as for added links, so unlinking on another fact does not redraw
            // this tab.
            if (theFact == null || Fact == null || theFact.ID == Fact.ID)
            {
                // Show the change in the UI
                if (WorkItem.Status == WorkItemStatus.Active)
                    View.DisplaySources(Fact, true);
                else _isDirty = true;
            }
        }

        /// <summary>
        /// Event handler for the MediaChanged event - refreshes the citation list
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        [EventSubscription(EventTopicNames.MediaChanged, ThreadOption.UserInterface)]
        public void HandleMediaObjectChanged(object sender, EventArgs<Tuple<MediaEventArgs, bool>> e)
        {
            // Refresh the display from the card
            if (WorkItem.Status == WorkItemStatus.Active)
                View.DisplaySources(Fact, true);
            else
                _isDirty = true;
        }

        /// <summary>
        /// Event handler for the MediaAdded event - refreshes the citation list
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        [EventSubscription(EventTopicNames.MediaAdded, ThreadOption.UserInterface)]
        public void HandleMediaObjectAdded(object sender, MediaEventArgs e)
        {
            // Refresh the display from the card
            if (WorkItem.Status == WorkItemStatus.Active)
                View.DisplaySources(Fact, true);
            else _isDirty = true;
        }

        /// <summary>
        /// Event handler for the MediaLinkAdded event - refreshes the citation list
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        [EventSubscription(EventTopicNames.MediaLinkAdded, ThreadOption.UserInterface)]
        public void HandleMediaLinkAdded(object sender, MediaEventArgs e)
        {
            // Refresh the display
            if (WorkItem.Status == WorkItemStatus.Active)
                View.DisplaySources(Fact, true);
            else _isDirty = true;
        }


        /// <summary>
        /// Event handler for the MediaLinkDeleted event - removes the citation from the UI
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        [EventSubscription(EventTopicNames.MediaLinkDeleted, ThreadOption.UserInterface)]
        public void HandleMediaLinkDeleted(object sender, MediaEventArgs e)
        {
            // Refresh the display 
            if (WorkItem.Status == WorkItemStatus.Active)
                View.DisplaySources(Fact, true);
            else _isDirty = true;
        }

        /// <summary>
        /// Event handler for the MediaDeleted event - refreshes the citation list
        /// </summary>
        /// <param name="sender">sender of the event</param>
        /// <param name="e">event arguments</param>
        [EventSubscription(EventTopicNames.MediaDeleted, ThreadOption.UserInterface)]
        public void HandleMediaObjectDeleted(object sender, MediaEventArgs e)
        {
            // Refresh the display from the card
            if (WorkItem.Status == WorkItemStatus.Active)
                View.DisplaySources(Fact, true);
            else _isDirty = true;
        }

        /// <summary>
        /// Opens the usage report for the citation through the active work item; VolatileState
        /// keeps the selected citation from persisting in that state after the command returns.
        /// </summary>
        internal void ShowSourceUsage(ICitation source)
        {
            WorkItemActivationService workItemActivationService = (WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>();
            WorkItem workItem = workItemActivationService.ActiveWorkItem;
            using (new VolatileState(workItem.State))
            {
                workItem.State["SelectedCitation"] = source;
                workItem.Commands["ViewCitationUsage"].Execute();
            }
        }

        [EventSubscription(EventTopicNames.ProgramSettingsChanged, ThreadOption.UserInterface)]
        public void HandleProgramSettingsChanged(object sender, FTM.Shared.EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            // Applied immediately even while inactive, since settings changes are not covered by
            // the dirty-flag refresh.
            View.PreferencesChanged(e.Data);
        }

        #endregion

        /// <summary>
        /// Read fresh from the data service on each call so a change of read-only state takes
        /// effect without rebuilding the presenter.
        /// </summary>
        internal bool IsReadOnly()
        {
            // Get the service
            return WorkItem.Services.Get<IDataService>().IsReadOnly;
        }

        internal void ReplaceSource(ICitation iCitation)
        {
            // this affects the citation across the entire family tree
            // so no object with prevent it from happening

            WorkItem.RootWorkItem.State["SelectedCitation"] = iCitation;
            // Runs on the root work item because replacement applies across the whole tree, not
            // only to the current fact.
            WorkItem.RootWorkItem.Commands["ReplaceCitation"].Execute();
        }

        internal void SelectSource(ICitation citation)
        {
            // Shared selection in root state, which other views such as the property grid read.
            WorkItem.RootWorkItem.State["SelectedCitation"] = citation;
        }
    }
}
