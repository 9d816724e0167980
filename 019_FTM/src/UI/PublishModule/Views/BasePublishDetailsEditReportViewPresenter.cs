/*
 * Tracks report-relevant data changes and drives a report's options, preview, export and
 * persistence for a publish-module edit view. Event-broker handlers record the IDs of changed
 * people, citations and media, plus "added", notes and master-source flags, into lock-guarded
 * sets. SetupReportSpecificSettings hands them to the report wrapper as one snapshot and starts
 * fresh sets. Other handlers react to selection, settings and refresh events: when the work item
 * is inactive they ask the view to regenerate; when it is active they refresh the UI or invalidate
 * the report items. OnViewReady dereferences _options, which this class never assigns, so a
 * derived presenter must set it, and call SetReportObject, before the view is ready.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using FTM.Charting.Shared;
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.Helpers;
using FTM.Shared.Services;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using FTM.UI.CustomMessageBoxes;
using FTM.UI.PublishModule.Models.PersistableReports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Controls;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.Workspace;
using FTM.Workspace.Publish.Reports;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views;

public abstract class BasePublishDetailsEditReportViewPresenter(
    [ServiceDependency] IDataService dbManager) : Presenter<IBaseReportView>
{
    /// <summary>
    /// Fact type ID treated as the name fact. CanDeleteIncludedItem refuses to delete it, and
    /// NameOptions searches the included items for it.
    /// </summary>
    private const int NameFactTypeId = 1;

    /// <summary>
    /// Every read or write of the change-tracking fields below takes this lock, so a snapshot in
    /// GetReportDataChangeWatcher never sees a set half-filled by a handler.
    /// </summary>
    private object _changedDataLock = new object();
    /// <summary>
    /// Always true, so each `if (!DataChangeWatcherActive) return;` guard below passes and tracking
    /// is never switched off.
    /// </summary>
    private bool DataChangeWatcherActive => true;

    /// <summary>
    /// IDs of people touched since the last snapshot or reset. The matching flag is set only when a
    /// person was newly added rather than edited; the source and media pairs below follow the same
    /// scheme.
    /// </summary>
    private HashSet<int> _changedPersonSet = new HashSet<int>();
    private bool _personAdded = false;
    private HashSet<int> _changedSourceSet = new HashSet<int>();
    private bool _sourceAdded = false;
    private HashSet<int> _changedMediaSet = new HashSet<int>();
    private bool _mediaAdded = false;

    /// <summary>
    /// Set by the person, source and media note handlers, which also record the note owner's ID in
    /// its set.
    /// </summary>
    private bool _notesChanged = false;
    /// <summary>
    /// A flag only: master source events carry no IDs here.
    /// </summary>
    private bool _masterSourceChanged = false;

    /// <summary>
    /// Clears pending changes in place, so changes recorded before an invalidation are not handed
    /// to the next SetupReportSpecificSettings.
    /// </summary>
    private void ResetReportDataChangeWatcher()
    {
        lock (_changedDataLock)
        {
            _changedPersonSet.Clear();
            _changedSourceSet.Clear();
            _changedMediaSet.Clear();
            _personAdded = false;
            _sourceAdded = false;
            _mediaAdded = false;
            _notesChanged = false;
            _masterSourceChanged = false;
        }
    }

    /// <summary>
    /// Builds a watcher from the current sets and flags, then replaces each set with a new instance
    /// instead of clearing it, so this class never touches the sets given to the watcher again.
    /// Each call returns only changes since the previous call or reset. Example: PersonAdded for
    /// person 7, then FactChanged for a fact owned by person 9, yields persons {7, 9} with
    /// personAdded true; an immediate second call yields empty sets and all flags false.
    /// </summary>
    private IReportDataChangeWatcher GetReportDataChangeWatcher()
    {

        lock (_changedDataLock)
        {
            var rdcw = new ReportDataChangeWatcher(_changedPersonSet, _personAdded, _changedSourceSet, _sourceAdded, _changedMediaSet, _mediaAdded, _masterSourceChanged, _notesChanged);
            _changedPersonSet = new HashSet<int>();
            _personAdded = false;
            _changedSourceSet = new HashSet<int>();
            _sourceAdded = false;
            _changedMediaSet = new HashSet<int>();
            _mediaAdded = false;
            _masterSourceChanged = false;
            _notesChanged = false;
            return rdcw;
        }
    }

    /// <summary>
    /// Unlike AddChangedPerson, this also raises the added flag, so the watcher can tell new people
    /// from edited ones.
    /// </summary>
    private void AddPerson(int personId)
    {
        lock (_changedDataLock)
        {
            _personAdded = true;
            _changedPersonSet.Add(personId);
        }
    }

    private void AddChangedPerson(int personId)
    {
        lock (_changedDataLock)
        {
            _changedPersonSet.Add(personId);
        }
    }

    /// <summary>
    /// Traces a fact to people through its owner. A person-owned fact marks that person; a
    /// relationship-owned fact marks each non-null partner. Facts that are not IOwned, or that have
    /// any other owner, are ignored.
    /// </summary>
    private void AddChangedFact(IFact fact)
    {
        if (fact is not IOwned owned)
            return;

        lock (_changedDataLock)
        {
            if (owned.Owner is IPerson person)
            {
                _changedPersonSet.Add((int)person.ID);
            }
            else if (owned.Owner is IRelationship relationship)
            {
                if (relationship.Primary != null)
                {
                    _changedPersonSet.Add((int)relationship.Primary.ID);
                }

                if (relationship.Secondary != null)
                {
                    _changedPersonSet.Add((int)relationship.Secondary.ID);
                }
            }
        }
    }

    /// <summary>
    /// Same as AddChangedMedia except that it sets _mediaAdded. Callers pass args.Media only after
    /// checking HasMedia.
    /// </summary>
    private void AddMedia(IList<IMedia> media)
    {
        lock (_changedDataLock)
        {
            _mediaAdded = true;
            foreach (var m in media)
            {
                _changedMediaSet.Add((int)m.ID);
            }
        }
    }

    private void AddChangedMedia(IList<IMedia> media)
    {
        lock (_changedDataLock)
        {
            foreach (var m in media)
            {
                _changedMediaSet.Add((int)m.ID);
            }
        }
    }

    /// <summary>
    /// The handlers from here to OnMediaNoteChanged all check the payload for null, return early
    /// when it is missing, and otherwise record IDs under the lock. This PersonAdded subscription
    /// records the person; the other OnPersonAdded overload further down handles regeneration for
    /// the same event.
    /// </summary>
    [EventSubscription("PersonAdded", ThreadOption.UserInterface)]
    public void OnPersonAdded(object sender, EventArgs<IPerson> e)
    {
        if (!DataChangeWatcherActive) return;
        IPerson? person = e?.Data;
        if (person == null)
        {
            return;
        }

        AddPerson((int)person.ID);
    }

    /// <summary>
    /// A deleted person is recorded in the changed set; no separate deletion flag exists.
    /// </summary>
    [EventSubscription("PersonDeleted", ThreadOption.UserInterface)]
    public void OnPersonDeleted(object sender, EventArgs<PersonData> e)
    {
        if (!DataChangeWatcherActive) return;
        PersonData? person = e?.Data;
        if (person == null)
        {
            return;
        }

        AddChangedPerson((int)person.ID);
    }

    [EventSubscription("PersonFactAdded", ThreadOption.UserInterface)]
    public void OnPersonFactAdded(object sender, EventArgs<IFact> e)
    {
        if (!DataChangeWatcherActive) return;
        IFact? fact = e?.Data;
        if (fact == null)
        {
            return;
        }

        AddChangedFact(fact);
    }

    /// <summary>
    /// A null or empty list returns early, and null entries inside the list are skipped.
    /// </summary>
    [EventSubscription("PersonRelationsChanged", ThreadOption.UserInterface)]
    public void OnPersonRelationsChanged(object sender, EventArgs<IEnumerable<IPerson>> e)
    {
        if (!DataChangeWatcherActive) return;
        var persons = e?.Data;
        if (persons == null)
        {
            return;
        }

        if (!persons.Any())
        {
            return;
        }

        lock (_changedDataLock)
        {
            foreach (var person in persons)
            {
                if (person != null)
                {
                    _changedPersonSet.Add((int)person.ID);
                }
            }
        }
    }

    [EventSubscription("FactChanged", ThreadOption.UserInterface)]
    public void OnPersonFactChanged(object sender, EventArgs<IFact> e)
    {
        if (!DataChangeWatcherActive) return;
        IFact? fact = e?.Data;
        if (fact == null)
        {
            return;
        }

        AddChangedFact(fact);
    }

    /// <summary>
    /// Only the person in Item1 is recorded; the fact type in Item2 is ignored.
    /// </summary>
    [EventSubscription("PreferredPersonFactChanged", ThreadOption.UserInterface)]
    public void OnPreferredPersonFactChanged(object sender, EventArgs<Tuple<IPerson, FactTypeID>> e)
    {
        if (!DataChangeWatcherActive) return;
        IPerson? person = e?.Data?.Item1;
        if (person == null)
        {
            return;
        }

        AddChangedPerson((int)person.ID);
    }

    /// <summary>
    /// The fact's container in Item2 decides who is marked, using the same person or both-partners
    /// rule as AddChangedFact. Item1 and Item3 are not used here.
    /// </summary>
    [EventSubscription("PersonFactDeleted", ThreadOption.UserInterface)]
    public void OnPersonFactDeleted(object sender, EventArgs<Tuple<FactData, IFactContainer, bool>> e)
    {
        if (!DataChangeWatcherActive) return;
        IFactContainer? container = e?.Data?.Item2;
        if (container == null)
        {
            return;
        }

        lock (_changedDataLock)
        {
            if (container is IPerson person)
            {
                _changedPersonSet.Add((int)person.ID);
            }
            else if (container is IRelationship relationship)
            {
                // What if one of the changed facts was the spouses' marriage fact?
                // This means both of the relationship's people should be updated

                if (relationship.Primary != null)
                {
                    _changedPersonSet.Add((int)relationship.Primary.ID);
                }

                if (relationship.Secondary != null)
                {
                    _changedPersonSet.Add((int)relationship.Secondary.ID);
                }
            }
        }
    }

    /// <summary>
    /// Both partners of the updated relationship are marked, skipping whichever side is null.
    /// </summary>
    [EventSubscription("Relationship_Updated", ThreadOption.UserInterface)]
    public void OnRelationshipUpdated(object sender, EventArgs<IRelationship> e)
    {
        if (!DataChangeWatcherActive) return;
        IRelationship? relationship = e?.Data;
        if (relationship == null)
        {
            return;
        }

        lock (_changedDataLock)
        {
            if (relationship.Primary != null)
            {
                _changedPersonSet.Add((int)relationship.Primary.ID);
            }

            if (relationship.Secondary != null)
            {
                _changedPersonSet.Add((int)relationship.Secondary.ID);
            }
        }
    }

    /// <summary>
    /// One handler serves four events that each carry a person. PersonNameChanged is also handled
    /// by OnPersonNameChanged, which resets the title.
    /// </summary>
    [EventSubscription("RelationshipNatureChanged", ThreadOption.UserInterface)]
    [EventSubscription("PreferredSpouseChanged", ThreadOption.UserInterface)]
    [EventSubscription("ChildOrderChanged", ThreadOption.UserInterface)]
    [EventSubscription("PersonNameChanged", ThreadOption.UserInterface)]
    public void OnRelationshipNatureChanged(object sender, EventArgs<IPerson> e)
    {
        if (!DataChangeWatcherActive) return;
        IPerson? person = e?.Data;
        if (person == null)
        {
            return;
        }

        AddChangedPerson((int)person.ID);
    }

    /// <summary>
    /// Only the child in Item1 is marked, not the parents it now prefers.
    /// </summary>
    [EventSubscription("PreferredParentsChanged", ThreadOption.UserInterface)]
    public void HandlePreferredParentsChanged(object sender, EventArgs<Tuple<IPerson, bool>> e)
    {
        if (!DataChangeWatcherActive) return;
        IPerson? childPerson = e?.Data?.Item1;
        if (childPerson == null)
        {
            return;
        }

        AddChangedPerson((int)childPerson.ID);
    }

    /// <summary>
    /// The payload already holds person IDs, so they are added directly. A null or empty list is
    /// ignored.
    /// </summary>
    [EventSubscription("PersonProfilePictureChanged", ThreadOption.UserInterface)]
    public void OnPersonProfilePictureChanged(object sender, EventArgs<IList<int>> e)
    {
        if (!DataChangeWatcherActive) return;
        IList<int>? personIds = e?.Data;
        if (personIds != null && personIds.Count > 0)
        {
            lock (_changedDataLock)
            {
                foreach (int personId in personIds)
                {
                    _changedPersonSet.Add(personId);
                }
            }
        }
    }

    /// <summary>
    /// Citations are tracked in the source set; this is the only handler that raises _sourceAdded.
    /// </summary>
    [EventSubscription("SourceCitationAdded", ThreadOption.UserInterface)]
    public void OnSourceCitationAdded(object sender, EventArgs<ICitation> e)
    {
        if (!DataChangeWatcherActive) return;
        ICitation? c = e?.Data;
        if (c == null)
        {
            return;
        }

        lock (_changedDataLock)
        {
            _sourceAdded = true;
            _changedSourceSet.Add((int)c.ID);
        }
    }

    [EventSubscription("SourceCitationEdited", ThreadOption.UserInterface)]
    public void OnSourceCitationEdited(object sender, EventArgs<ICitation> e)
    {
        if (!DataChangeWatcherActive) return;
        ICitation? c = e?.Data;
        if (c == null)
        {
            return;
        }

        lock (_changedDataLock)
        {
            _changedSourceSet.Add((int)c.ID);
        }
    }

    /// <summary>
    /// Every deleted citation's ID is recorded as changed; a null or empty array is ignored.
    /// </summary>
    [EventSubscription("SourceCitationDeleted", ThreadOption.UserInterface)]
    public void OnSourceCitationDeleted(object sender, EventArgs<CitationData[]> e)
    {
        if (!DataChangeWatcherActive) return;
        if (e?.Data == null || e.Data.Length < 1)
        {
            return;
        }

        lock (_changedDataLock)
        {
            foreach (CitationData cd in e.Data)
            {
                _changedSourceSet.Add((int)cd.ID);
            }
        }
    }

    /// <summary>
    /// Only MediaAdded raises _mediaAdded; the deletion, link and privacy events below record media
    /// IDs only.
    /// </summary>
    [EventSubscription("MediaAdded", ThreadOption.UserInterface)]
    public void OnMediaAdded(object sender, MediaEventArgs args)
    {
        if (!DataChangeWatcherActive) return;

        if (args == null || !args.HasMedia)
        {
            return;
        }

        AddMedia(args.Media);
    }

    [EventSubscription("MediaDeleted", ThreadOption.UserInterface)]
    [EventSubscription("MediaLinkAdded", ThreadOption.UserInterface)]
    [EventSubscription("MediaLinkDeleted", ThreadOption.UserInterface)]
    [EventSubscription("MediaPrivatized", ThreadOption.UserInterface)]
    public void OnMediaChanged(object sender, MediaEventArgs args)
    {
        if (!DataChangeWatcherActive) return;

        if (args == null || !args.HasMedia)
        {
            return;
        }

        AddChangedMedia(args.Media);
    }

    /// <summary>
    /// An overload for a tuple payload; only the MediaEventArgs in Item1 is used.
    /// </summary>
    [EventSubscription("MediaChanged", ThreadOption.UserInterface)]
    public void OnMediaChanged(object sender, EventArgs<Tuple<MediaEventArgs, bool>> args)
    {
        if (!DataChangeWatcherActive) return;

        MediaEventArgs? mediaArgs = args?.Data?.Item1;
        if (mediaArgs == null || !mediaArgs.HasMedia)
        {
            return;
        }

        AddChangedMedia(mediaArgs.Media);
    }

    /// <summary>
    /// Only notes whose owner is a person count; a null payload, a non-IOwned note or any other
    /// owner returns early. Both the notes flag and the owner's ID are recorded.
    /// </summary>
    [EventSubscription("PersonNotesAdded", ThreadOption.UserInterface)]
    [EventSubscription("PersonNotesDeleted", ThreadOption.UserInterface)]
    [EventSubscription("PersonNotesChanged", ThreadOption.UserInterface)]
    public void OnPersonNoteChanged(object sender, EventArgs<INote> e)
    {
        if (!DataChangeWatcherActive) return;
        if ((e?.Data as IOwned)?.Owner is not IPerson person)
        {
            return;
        }

        lock (_changedDataLock)
        {
            _notesChanged = true;
            _changedPersonSet.Add((int)person.ID);
        }
    }

    /// <summary>
    /// Any master source add, change or delete just raises the flag.
    /// </summary>
    [EventSubscription("MasterSourceAdded", ThreadOption.UserInterface)]
    [EventSubscription("MasterSourceChanged", ThreadOption.UserInterface)]
    [EventSubscription("MasterSourceDeleted", ThreadOption.UserInterface)]
    public void OnMasterSourceChanged(object sender, System.EventArgs eventArgs)
    {
        if (!DataChangeWatcherActive) return;

        lock (_changedDataLock)
        {
            _masterSourceChanged = true;
        }
    }

    /// <summary>
    /// Counts only notes owned by a citation, whose ID goes into the source set.
    /// </summary>
    [EventSubscription("SourceNoteAdded", ThreadOption.UserInterface)]
    [EventSubscription("SourceNoteDeleted", ThreadOption.UserInterface)]
    [EventSubscription("SourceNoteChanged", ThreadOption.UserInterface)]
    public void OnSourceNoteChanged(object sender, EventArgs<INote> e)
    {
        if (!DataChangeWatcherActive) return;

        if ((e?.Data as IOwned)?.Owner is not ICitation cit)
        {
            return;
        }

        lock (_changedDataLock)
        {
            _notesChanged = true;
            _changedSourceSet.Add((int)cit.ID);
        }
    }

    /// <summary>
    /// Counts only notes owned by media, whose ID goes into the media set.
    /// </summary>
    [EventSubscription("MediaNoteAdded", ThreadOption.UserInterface)]
    [EventSubscription("MediaNoteDeleted", ThreadOption.UserInterface)]
    [EventSubscription("MediaNoteChanged", ThreadOption.UserInterface)]
    public void OnMediaNoteChanged(object sender, EventArgs<INote> e)
    {
        if (!DataChangeWatcherActive) return;

        if ((e?.Data as IOwned)?.Owner is not IMedia med)
        {
            return;
        }

        lock (_changedDataLock)
        {
            _notesChanged = true;
            _changedMediaSet.Add((int)med.ID);
        }
    }

    /// <summary>
    /// Options for the report being edited. Never assigned in this class, yet read by most members
    /// below.
    /// </summary>
    protected BaseReportOptions _options;
    /// <summary>
    /// The wrapper that lays out, prints and exports the report. It is set through SetReportObject,
    /// and most calls use ?. so that they do nothing while it is null.
    /// </summary>
    private ReportWrapper _reportObject;
    /// <summary>
    /// Non-null only while GenerateReportLayout runs, which is when CancelReportGeneration can
    /// reach it.
    /// </summary>
    private CancellationTokenSource _generationCts;
    protected readonly IDataService _dbManager = dbManager;
    protected PublicationManagerAssistant _pubMgrAsst;
    protected PersistableReport _persistableReport;
    /// <summary>
    /// Set to true by LoadSavedReport; nothing in this class sets it back to false.
    /// </summary>
    protected bool _loadedFromSavedReport = false;

    protected void SetReportObject(ReportWrapper obj)
    {
        this._reportObject = obj;
    }

    /// <summary>
    /// Caches the assistant from root work item state; SaveReport reads it.
    /// </summary>
    public override void OnBuiltUp(string id)
    {
        this._pubMgrAsst = (PublicationManagerAssistant)WorkItem.RootWorkItem.State["PublicationManagerAssistant"];
    }

    /// <summary>
    /// Cancels any running generation before disposing its token source. It then detaches the
    /// wrapper's three callbacks and disposes the wrapper. GC.Collect runs after base disposal on
    /// every call, whether or not disposing is true.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
#pragma warning disable CA2213 // Disposable fields should be disposed
            _generationCts?.Cancel();
            _generationCts?.Dispose();
            _generationCts = null;

            if (_reportObject != null)
            {
                _reportObject.PaginatorDidCreate = null;
                _reportObject.PaginatorWillDie = null;
                _reportObject.ReportProgressUpdated = null;
                _reportObject.Dispose();
                _reportObject = null;
            }
#pragma warning restore CA2213 // Disposable fields should be disposed
        }
        base.Dispose(disposing);
        GC.Collect();
    }

    /// <summary>
    /// Reading SelectedPerson also writes it into _options.RootPerson. The event then gives preview
    /// subscribers the current wrapper, which may still be null.
    /// </summary>
    public override void OnViewReady()
    {
        if (_options.RootPerson == null)
            _options.RootPerson = SelectedPerson;
        _options.IDataService = WorkItem.Services.Get<IDataService>();
        PublishPreviewReportWrapperChanged.Raise(this, new EventArgs<ReportWrapper>(_reportObject));
    }

    public BaseReportOptions ReportOptions { get { return _options; } }

    /// <summary>
    /// Reads false when no generation is running. Setting true cancels the running one; setting
    /// false, or setting anything while none is running, does nothing.
    /// </summary>
    public bool CancelReportGeneration
    {
        get => _generationCts?.IsCancellationRequested ?? false;
        set
        {
            if (value && _generationCts != null)
            {
                _generationCts.Cancel();
            }
        }
    }

    [EventPublication("PublishReportCreated", PublicationScope.Global)]
    public event EventHandler<EventArgs<BaseReportOptions>> PublishReportCreated;

    internal void OnPublishUpdatePreview()
    {
        PublishReportCreated?.Invoke(this, new EventArgs<BaseReportOptions>(_options));
    }

    [EventPublication("PublishPreviewReportWrapperChanged", PublicationScope.Global)]
    public event EventHandler<EventArgs<ReportWrapper>> PublishPreviewReportWrapperChanged;

    /// <summary>
    /// The wrapper is invalidated first and pending changes are discarded second, so the next
    /// snapshot starts empty.
    /// </summary>
    public void InvalidateReportItems()
    {
        _reportObject?.InvalidateReportItems();
        ResetReportDataChangeWatcher();
    }

    /// <summary>
    /// Unlike most handlers below, this one regenerates only while the work item is Active.
    /// </summary>
    [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
    public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
    {
        if (WorkItemStatus.Active == WorkItem.Status)
        {
            View.GenerateReport(ReportGenerationType.Complete);
        }
    }

    /// <summary>
    /// The root person is updated before the status check. An inactive work item forwards the
    /// selection to the view; an active one refreshes the UI from the options. e.Data is not
    /// null-checked.
    /// </summary>
    [EventSubscription("PersonSubSelected", ThreadOption.UserInterface)]
    public virtual void OnPersonSubSelected(object sender, EventArgs<FamilyInfo> e)
    {
        _options.RootPerson = e.Data.FocusPerson;
        if (WorkItemStatus.Inactive == WorkItem.Status)
        {
            View.PersonSelected(e.Data.FocusPerson);
            return;
        }
        View.UpdateUI(_options);
    }

    [EventSubscription("FactTypeDeleted", ThreadOption.UserInterface)]
    public virtual void OnFactTypeDeleted(object sender, EventArgs<IFactType> e)
    {
        _options.FactTypeDeleted(e.Data);
    }

    /// <summary>
    /// Returns when the newly selected person has the same ID as the current root, so repeated
    /// selections skip the view calls.
    /// </summary>
    [EventSubscription("PersonSelected", ThreadOption.UserInterface)]
    public virtual void OnPersonSelected(object sender, EventArgs<Tuple<IPerson, bool>> e)
    {
        if (_options.RootPerson?.ID == e.Data.Item1?.ID)
        {
            return;
        }
        _options.RootPerson = e.Data.Item1;
        if (WorkItemStatus.Inactive == WorkItem.Status)
        {
            View.PersonSelected(e.Data.Item1);
            return;
        }
        View.UpdateUI(_options);
    }

    /// <summary>
    /// Inactive: full regeneration. Active: the items are only invalidated and tracked changes are
    /// dropped.
    /// </summary>
    [EventSubscription("GlobalRefresh", ThreadOption.UserInterface)]
    public virtual void OnGlobalRefresh(object sender, System.EventArgs e)
    {
        if (WorkItemStatus.Inactive == WorkItem.Status)
        {
            View.GenerateReport(ReportGenerationType.Complete);
            return;
        }

        InvalidateReportItems();
    }

    /// <summary>
    /// Auto generation, and only while the work item is inactive.
    /// </summary>
    [EventSubscription("UserInfoChanged", Thread = ThreadOption.UserInterface)]
    public void OnUserInfoChanged(object? sender, System.EventArgs? e)
    {
        if (WorkItemStatus.Inactive == WorkItem.Status)
        {
            View.GenerateReport(ReportGenerationType.Auto);
        }
    }

    /// <summary>
    /// The title is regenerated from the root person and the UI refreshed on every name change,
    /// whatever the status, which overwrites a custom title. Generation happens only when inactive.
    /// </summary>
    [EventSubscription("PersonNameChanged", ThreadOption.UserInterface)]
    public void OnPersonNameChanged(object sender, EventArgs<IPerson> e)
    {
        ResetReportTitle();
        View.UpdateUI(_options);
        if (WorkItemStatus.Inactive == WorkItem.Status)
        {
            View.GenerateReport(ReportGenerationType.Auto);
        }
    }

    [EventSubscription("PlaceNameChanged", ThreadOption.UserInterface)]
    public void OnPlaceNameChanged(object sender, EventArgs<IPlace> e)
    {
        if (WorkItemStatus.Inactive == WorkItem.Status)
        {
            View.GenerateReport(ReportGenerationType.Auto);
        }
    }

    /// <summary>
    /// A second PersonAdded subscriber; the typed overload above records the change, while this one
    /// requests a complete regeneration when inactive.
    /// </summary>
    [EventSubscription("PersonAdded", ThreadOption.UserInterface)]
    public void OnPersonAdded(object sender, System.EventArgs e)
    {
        if (WorkItemStatus.Inactive == WorkItem.Status)
        {
            View.GenerateReport(ReportGenerationType.Complete);
        }
    }

    /// <summary>
    /// These events also feed change tracking through the typed handlers above. This one only
    /// requests a complete regeneration while inactive.
    /// </summary>
    [EventSubscription("PreferredPersonFactChanged", ThreadOption.UserInterface)]
    [EventSubscription("FactChanged", ThreadOption.UserInterface)]
    [EventSubscription("PersonFactAdded", ThreadOption.UserInterface)]
    public virtual void OnSomeFactEvent(object sender, System.EventArgs e)
    {
        if (WorkItemStatus.Inactive == WorkItem.Status)
        {
            View.GenerateReport(ReportGenerationType.Complete);
        }
    }

    [EventSubscription("Publish_PrintChart", ThreadOption.UserInterface)]
    public void OnPublish_PrintChart(object sender, System.EventArgs eventArgs)
    {
        // Prints starting from the wrapper's current page index.
        _reportObject?.OnPrint(_reportObject.CurrentPageIndex);
    }

    /// <summary>
    /// Share and export use one handler. Event args carrying a PostExportAction override the
    /// default of Open. The `as` cast leaves bookIndexer null when the state entry is missing or is
    /// not a BookIndexer.
    /// </summary>
    [EventSubscription("Publish_ShareChartPDF", ThreadOption.UserInterface)]
    [EventSubscription("Publish_ExportChartPDF", ThreadOption.UserInterface)]
    public void OnPublish_ExportChartPDF(object? sender, System.EventArgs? eventArgs)
    {
        var postExportAction = PostExportAction.Open;
        if (eventArgs is EventArgs<PostExportAction> action)
        {
            postExportAction = action.Data;
        }

        var bookIndexer = WorkItem.RootWorkItem.State["SavedBookIndexer"] as BookIndexer;
        _reportObject?.OnExportPDF(postExportAction, bookIndexer);
    }

    [EventSubscription("Publish_ShareChartRTF", ThreadOption.UserInterface)]
    [EventSubscription("Publish_ExportChartRTF", ThreadOption.UserInterface)]
    public void OnPublish_ExportChartRTF(object sender, System.EventArgs eventArgs)
    {
        var postExportAction = PostExportAction.Open;
        if (eventArgs is EventArgs<PostExportAction>)
        {
            postExportAction = ((EventArgs<PostExportAction>)eventArgs).Data;
        }
        _reportObject?.OnExportText(postExportAction);
    }

    /// <summary>
    /// Always opens after export; no PostExportAction override is read.
    /// </summary>
    [EventSubscription("Publish_ExportChartHTML", ThreadOption.UserInterface)]
    public void OnPublish_ExportChartHTML(object sender, System.EventArgs eventArgs)
    {
        _reportObject?.OnExportHtml(PostExportAction.Open);
    }

    [EventSubscription("Publish_ShareChartCSV", ThreadOption.UserInterface)]
    [EventSubscription("Publish_ExportChartCSV", ThreadOption.UserInterface)]
    public void OnPublish_ExportChartCSV(object sender, System.EventArgs eventArgs)
    {
        var postExportAction = PostExportAction.Open;
        if (eventArgs is EventArgs<PostExportAction>)
        {
            postExportAction = ((EventArgs<PostExportAction>)eventArgs).Data;
        }
        _reportObject?.OnExportCsv(postExportAction);
    }

    /// <summary>
    /// Subscribed only to the share event, though the name says export; the action override works
    /// as in the PDF handler.
    /// </summary>
    [EventSubscription("Publish_ShareChartImage", ThreadOption.UserInterface)]
    public void OnPublish_ExportChartImage(object sender, System.EventArgs eventArgs)
    {
        var postExportAction = PostExportAction.Open;
        if (eventArgs is EventArgs<PostExportAction>)
        {
            postExportAction = ((EventArgs<PostExportAction>)eventArgs).Data;
        }

        var bookIndexer = WorkItem.RootWorkItem.State["SavedBookIndexer"] as BookIndexer;
        _reportObject?.OnExportImage(postExportAction, bookIndexer);
    }

    /// <summary>
    /// Asks for confirmation first. The dialog result is compared with the OK button's index in
    /// btnOptionsButtons, which is 0, so Cancel or any other result returns without exporting. On
    /// OK it exports a PDF with the PrintAtFamilyChartMasters action.
    /// </summary>
    [EventSubscription("Publish_PrintAtFamilyChartMasters", ThreadOption.UserInterface)]
    public void OnPublish_PrintAtFamilyChartMasters(object sender, System.EventArgs eventArgs)
    {
        var printAtFamilyChartMastersOk = MessageBoxButtonFactory.CreateClosingButton(Properties.Resources.Publish_ExportChartToPDF, null, MessageBoxService.ButtonInfo.HorizontalAlignment.Right);

        var btnCancel = MessageBoxPredefinedButtonInfoFactory.CreateCancel(null, MessageBoxService.ButtonInfo.HorizontalAlignment.Right);

        var btnOptionsButtons = new[] { printAtFamilyChartMastersOk, btnCancel };
        var btnSelection = btnOptionsButtons.FindIndex(x => x == printAtFamilyChartMastersOk);

        var result = WorkItem.Services.Get<IFTMMessageBoxService>().CreateStandardDialog(GlobalStrings.ProductName, null, Properties.Resources.PrintAtFamilyChartMasters_Begin, MessageBoxService.Image.Information, btnOptionsButtons, printAtFamilyChartMastersOk, null, true).ShowDialog();
        if (result != btnSelection)
        {
            return;
        }

        var postExportAction = PostExportAction.PrintAtFamilyChartMasters;
        var bookIndexer = WorkItem.RootWorkItem.State["SavedBookIndexer"] as BookIndexer;
        _reportObject?.OnExportPDF(postExportAction, bookIndexer);
    }

    public IDataService DataManager => _dbManager;

    /// <summary>
    /// The getter has a side effect: every read copies the root work item's selected person into
    /// _options.RootPerson.
    /// </summary>
    public IPerson SelectedPerson
    {
        get
        {
            IPerson selectedPerson = (IPerson)WorkItem.RootWorkItem.State["SelectedPerson"];
            _options.RootPerson = selectedPerson;
            return selectedPerson;
        }
    }

    [EventPublication("PersonSelected", PublicationScope.Global)]
    public event EventHandler<EventArgs<Tuple<IPerson, bool>>> PersonSelected;

    /// <summary>
    /// Write-only. It changes the global selection only when the ID resolves to a person, the ID is
    /// positive, a work item exists, and the person differs from the current selection. It then
    /// raises PersonSelected with false as the flag. Example: an ID of 0 is skipped even if a
    /// person is found.
    /// </summary>
    public PersonID SelectedPersonId
    {
        set
        {
            IPerson p = _dbManager.People.Get(value);
            if (p is not null && WorkItem is not null && (int)p.ID > 0 && ((IPerson)WorkItem.RootWorkItem.State["SelectedPerson"])?.ID != p.ID)
            {
                WorkItem.RootWorkItem.State["SelectedPerson"] = p;
                PersonSelected.Raise(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(p, false)));
            }
        }
    }

    /// <summary>
    /// Casts to the concrete DataManager, so any other IDataService implementation throws
    /// InvalidCastException.
    /// </summary>
    public SubmitterInfo SubmitterInfo => ((FTM.Data.DataManager)_dbManager).Settings.SubmitterInfo;

    /// <summary>
    /// Reports whether text differs from the stored title using culture-sensitive string.CompareTo;
    /// it does not store the new text. A null stored title throws.
    /// </summary>
    public bool TitleChanged(string text)
    {
        bool titleSet = false;
        if (_options.ReportTitle.CompareTo(text) != 0)
        {
            titleSet = true;
        }

        return titleSet;
    }

    public void ShowPreparerInfoChanged(bool isChecked)
    {
        if (_options.IncludePreparerInfo != isChecked)
        {
            _options.IncludePreparerInfo = isChecked;
        }
    }

    /// <summary>Allows for a specific report presenter to override the criteria for modifying specific included items.</summary>
    /// <param name="itemOptions">The toggle configuration item.</param>
    /// <returns>Returns true by default.</returns>

    protected virtual bool CanModifyIncludedItem(IncludedItemOptions itemOptions)
    {
        return true;
    }
    /// <summary>Allows for a specific report presenter to override the criteria for deleting specific included items.</summary>
    /// <param name="itemOptions">The toggle configuration item.</param>
    /// <returns>Returns true by default.</returns>
    protected virtual bool CanDeleteIncludedItem(IncludedItemOptions itemOptions)
    {
        // The name fact (ID 1) may never be removed from the report's included items; every other
        // item may.
        var can = true;

        if ((int)itemOptions.FactTypeID == NameFactTypeId)
        {
            can = false;
        }

        return can;
    }

    /// <summary>
    /// Configures the dialog for reports: no custom items, sources or individual numbering, all
    /// facts rather than preferred only. Edits are copied back only on OK, and the result is
    /// returned either way.
    /// </summary>
    public virtual DialogResult LaunchItemsToIncludeDialog()
    {
        using (ItemsToIncludeDialog itemsDialog = new ItemsToIncludeDialog(this._options.ItemsToIncludeOptions, _dbManager, CanModifyIncludedItem, CanDeleteIncludedItem))
        {
            itemsDialog.IncludeCustomItems = false;
            itemsDialog.AllLabelFormatting = true;
            itemsDialog.PreferredFactsOnly = false;
            itemsDialog.AllowIndividualNumbering = false;
            itemsDialog.AllowSources = false;
            itemsDialog.IsForReport = true;
            DialogResult result = itemsDialog.ShowDialog();

            if (DialogResult.OK == result)
            {
                this._options.ItemsToIncludeOptions.Set(itemsDialog.Options);
            }
            return result;
        }
    }

    public virtual DialogResult LaunchFontsDialog()
    {
        // Edits are copied into the font options only on OK.
        using (Dialogs.FontDialog fontsDialog = new Dialogs.FontDialog(_options.FontOptions, PublicationCategory.Book))
        {
            DialogResult result = fontsDialog.ShowDialog();

            if (DialogResult.OK == result)
            {
                this._options.FontOptions.Set(fontsDialog.Options);
            }

            return result;
        }
    }

    public virtual void PrintOptionsChanged(string printerName, Margins margins, bool landscape, PaperSize size)
    {
        _options.PrinterName = printerName;
        _options.Margins = margins;
        _options.Landscape = landscape;
        _options.PaperSize = size;
    }

    /// <summary>
    /// Returns the included-items entry for the name fact, or a newly constructed default when the
    /// list has none.
    /// </summary>
    public IncludedItemOptions NameOptions
    {
        get
        {
            var nameOptions = new IncludedItemOptions();
            foreach (var option in _options.ItemsToIncludeOptions.IncludedItemsList)
            {
                if ((int)option.FactTypeID == NameFactTypeId)
                {
                    nameOptions = option;
                    break;
                }
            }
            return nameOptions;
        }
    }

    /// <summary>
    /// When the publication manager is read-only, it shows an error and saves nothing. An empty
    /// title is replaced by a name suggested from the report type and root person. The options are
    /// serialized to XML in a PublicationData, and SaveChartDialog performs the save.
    /// _persistableReport is replaced on every save.
    /// </summary>
    public virtual void SaveReport(string reportTitle)
    {
        if (!_pubMgrAsst.IsReadOnly)
        {
            if (string.IsNullOrEmpty(reportTitle))
            {
                reportTitle = ReportUtils.GetSuggestedReportSaveName(_options.ChartReportType, _options.RootPerson);
            }

            _persistableReport = new PersistableReport(_options);
            var publication = new PublicationData();
            publication.Category = PublicationCategory.Report;
            publication.Type = _options.ReportTypeName;
            publication.Xml = _persistableReport.GetXml();

            using (var dialog = new SaveChartDialog(reportTitle, _pubMgrAsst, publication, SavedPublicationsResources.J_SavedReports))
            {
                dialog.ShowDialog();
            }
        }
        else
        {
            MessageBox.Show(GlobalStrings.UnableToSavePublication, GlobalStrings.ErrorSavingPublication);
        }
    }

    public void WatermarkChanged(WatermarkEx watermarkControl)
    {
        // Copies each watermark setting from the control into the options; nothing else is
        // changed.
        _options.ImageAlign = watermarkControl.Watermark.ImageAlign;
        _options.ImageTransparency = (int)watermarkControl.SpinnerTransparency;
        _options.ImageViewMode = watermarkControl.Watermark.ImageViewMode;
        _options.WatermarkImage = watermarkControl.Watermark.Image;
        _options.TiledImage = watermarkControl.Watermark.ImageTiling;
        _options.BackgroundImageLayout = watermarkControl.LayoutPosition;
        _options.BackgroundImagePath = watermarkControl.BackgroundImagePath;
    }

    public virtual void LoadSavedReport(IPublication publication)
    {
        // The publication ID is assigned after loading the XML, so it reflects the publication
        // regardless of what the XML restored.
        LoadSavedReport(publication.Xml);
        _options.PublicationID = publication.ID;
        View.UpdateUI(_options);
    }

    public virtual void LoadSavedReport(string xml)
    {
        // Parses into a clone of the current options, so _options changes only through the Set
        // call below.
        _persistableReport = new PersistableReport(_options.Clone() as BaseReportOptions);
        var dataService = _persistableReport.ReportOptions.IDataService;
        // Only selected-individual options get this presenter's data service while the XML is
        // parsed; the original is restored at the end.
        if (_persistableReport.ReportOptions is SelectedIndividualReportOptions)
        {
            _persistableReport.ReportOptions.IDataService = _dbManager;
        }
        _persistableReport.Set(xml);
        // This setter may change the global selection and raise PersonSelected.
        SelectedPersonId = (PersonID)_persistableReport.RootPersonId;
        _options.Set(_persistableReport.ReportOptions.GetXml());
        // Falls back to the globally selected person when the saved root ID no longer resolves.
        _options.RootPerson = _dbManager.People.Get(_persistableReport.RootPersonId) ?? (IPerson)WorkItem.RootWorkItem.State["SelectedPerson"];
        _options.ReportTitle = _persistableReport.ReportOptions.ReportTitle;

        _loadedFromSavedReport = true;
        _persistableReport.ReportOptions.IDataService = dataService;
    }

    /// <summary>
    /// Resets all options while keeping the publication ID. Print settings are then re-read from
    /// the page setup dialog; any exception is swallowed, leaving the reset defaults.
    /// </summary>
    public virtual void Reset(PageSetupDialog pageSetupDialog)
    {
        var id = _options.PublicationID;
        _options.Reset();
        _options.PublicationID = id;
        try
        {
            PrintOptionsChanged(pageSetupDialog.PrinterSettings.PrinterName, pageSetupDialog.PageSettings.Margins, pageSetupDialog.PageSettings.Landscape, pageSetupDialog.PageSettings.PaperSize);
        }
        catch
        {
        }
    }

    public string ReportTitle
    {
        get => _options.ReportTitle;
        set => _options.ReportTitle = value;
    }

    public void GenerateReportLayout()
    {
        try
        {
            // The token source is stored in the field so CancelReportGeneration can reach it
            // during the synchronous call. Layout starts at page index 0. `using` disposes the
            // source when the block exits, and finally clears the field, so CancelReportGeneration
            // reads false afterwards.
            using var generationCts = this._generationCts = new CancellationTokenSource();
            var bookIndexer = WorkItem.RootWorkItem.State["SavedBookIndexer"] as BookIndexer;
            this._reportObject?.GenerateReportLayout(0, bookIndexer, generationCts.Token);
        }
        finally
        {
            this._generationCts = null;
        }
    }

    public void InitReport()
    {
        var messageBoxService = WorkItem.Services.Get<IFTMMessageBoxService>();
        this._reportObject?.DoInitReport(_dbManager, messageBoxService);
    }

    public virtual void SetupReportSpecificSettings()
    {
        // Each call consumes the tracked changes. When _reportObject is null, ?. skips evaluating
        // the arguments, so the changes are kept for a later call.
        this._reportObject?.SetupReportSpecificSettings(_options, GetReportDataChangeWatcher());
    }

    public DialogResult LaunchHeaderFooterDialog()
    {
        // Unboxes the BookMode state entry, so a missing entry throws. Outside book mode the
        // dialog treats the report as a single report.
        var isSingleReport = !(bool)WorkItem.RootWorkItem.State["BookMode"];

        using (ReportHeaderFooterDialog headerFooterDialog = new ReportHeaderFooterDialog(_options, isSingleReport))
        {
            DialogResult result = headerFooterDialog.ShowDialog();

            if (DialogResult.OK == result)
            {
                _options.Set(headerFooterDialog.ReportOptions);
            }

            return result;
        }
    }

    public void SaveSettings()
    {
        // Asks a yes/no question naming the localized report type; only Yes saves the current
        // options as the preferred settings.
        var msg = string.Format(Properties.Resources.SavePreferredSettingsMessage, ReportUtils.GetLocalizedReportTypeName(_options.ChartReportType));
        var dr = MessageBox.Show(msg, Properties.Resources.SavePreferredSettingsCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        if (dr == DialogResult.Yes)
        {
            _options.SaveReportSettings();
        }
    }

    public DialogResult LaunchSavedSettingsDialog()
    {
        using (UseReportSettingsDialog userDialog = new UseReportSettingsDialog())
        {
            userDialog.StartPosition = FormStartPosition.CenterParent;
            var result = userDialog.ShowDialog(FTMApplicationContext.Instance.MainForm);
            if (result == DialogResult.OK)
            {
                // On OK the user picks either defaults or the saved preferred options for this
                // report type; the UI is refreshed only on OK.
                if (userDialog.UseDefaultSettings)
                {
                    _options.Reset();
                }
                else
                {
                    BaseReportOptions savedOptions = ReportUtils.RetrievePreferredOptionsForReportType(_options.ChartReportType, _dbManager);
                    _options.Set(savedOptions);
                }
                View.UpdateUI(_options);
            }
            return result;
        }
    }
    /// <summary>Sets the report title to the default, based upon the RootPerson.</summary>
    public void ResetReportTitle()
    {
        // Overwrites any title the user has typed with one generated from the current root person.
        var title = _options.GenerateReportTitle(_options.RootPerson);
        _options.ReportTitle = title;
    }
}
