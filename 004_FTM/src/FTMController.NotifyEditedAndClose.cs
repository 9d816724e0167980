/*
 * Turns database edit notifications into typed event-broker topics, raises sticky-note and
 * media-link updates, copies date preferences into the date formatting and parsing statics, and
 * closes the open tree database. OnNotifyEdited dispatches on the interface the edited row
 * implements, reloads the matching domain object through IDataService, and fires one or more
 * topics on the caller's work item and scope. Closing starts in the command handler, which may
 * stop after asking the sync service, then moves to the private CloseFtmDatabase. That method
 * saves, shuts down sync and history services, and in its finally block releases the shared
 * _dbManager, _dbStorage and _dbInterface fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FTM.Charting.Shared;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.DF.Utils;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Objects;
using FTM.Import;
using FTM.Shared;
using AppState = FTM.Shared.Constants.StateMemberNames;
using Sync.SMK;
using Settings = FTM.Shared.Settings;
using FTM.Shared.Controls.ImageProcessing;
using ImageUtils = FTM.Shared.Controls.ImageProcessing.ImageUtils;
using EventTopicNames = FTM.UI.Common.Constants.EventTopicNames;
using FTM.Shared.Services;
using FTM.UI;
using FTM.UI.Common.Properties;
using FTM.UI.Extra;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using Microsoft.Practices.SmartClient.Library.Services;
using Microsoft.VisualBasic;
using MediaEventArgs = FTM.Shared.MediaEventArgs;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using EventArgs = System.EventArgs;
using FactID = TaldaTor.Shared.Interfaces.FactID;
using RelationshipID = TaldaTor.Shared.Interfaces.RelationshipID;
using SourceID = TaldaTor.Shared.Interfaces.SourceID;
using TaskID = TaldaTor.Shared.Interfaces.TaskID;
using WebLinkID = TaldaTor.Shared.Interfaces.WebLinkID;
using PlaceID = TaldaTor.Shared.Interfaces.PlaceID;
using NoteID = TaldaTor.Shared.Interfaces.NoteID;
using FTM.TreeVault;
using CommandNames = FTM.UI.Common.Constants.CommandNames;

namespace FTM
{
    public partial class FTMController : WorkItemController, IMsgLoopProcessor
    {
        #region OnNotifyEdited

        /// <summary>
        /// With a null behavior, topics fire on this controller's WorkItem with Global scope and
        /// this as sender. Otherwise the behavior supplies the work item, scope and sender. Each
        /// branch compares columns in args.OldValues against args.NewValues to pick which topics to
        /// fire.
        /// </summary>
        private void OnNotifyEdited(PublishBehavior behavior, DataEventArgs args)
        {
            WorkItem item = WorkItem;
            PublicationScope scope = PublicationScope.Global;
            object sender = this;
            if (behavior != null)
            {
                // A behavior whose Scope has no value suppresses every notification for this edit.
                if (!behavior.Scope.HasValue) return;
                item = behavior.WorkItem;
                scope = behavior.Scope.Value;
                sender = behavior.Sender;
            }

            // The true argument makes a missing data service an error instead of returning null,
            // so every lookup below can assume dm is set.
            IDataService dm = WorkItem.Services.Get<IDataService>(true);

            IDbDataObject data = args.Data;

            // A FactTypeId that moves from 0 to non-zero is treated as a newly added fact. Old 0
            // and new 5 fires PersonFactAdded, while old 3 and new 7, or old 5 and new 0, fires
            // FactChanged. Both casts assume the column values are boxed ints.
            if (data is IDbFact)
            {
                IFact edited = dm.Facts.Get((FactID)data.ID);
                //if the fact item actually changed from 0, it's a new fact.
                if (((int)args.OldValues[IDbFactMetaData.Members.FactTypeId] == 0) &&
                    ((int)args.NewValues[IDbFactMetaData.Members.FactTypeId] != 0))
                {
                    WorkItem.EventTopics[EventTopicNames.PersonFactAdded].Fire(sender, new EventArgs<IFact>(edited),
                                                  item, scope);
                }
                else
                {
                    WorkItem.EventTopics[EventTopicNames.FactChanged].Fire(sender, new EventArgs<IFact>(edited),
                                                  item, scope);
                }
                // The early returns in these branches mean only the first matching type check
                // fires, even if a row implements more than one of these interfaces.
                return;
            }

            if (data is IDbMasterSource)
            {

                IMasterSource edited = dm.MasterSources.Get((SourceID)data.ID);
                WorkItem.EventTopics[EventTopicNames.MasterSourceChanged].Fire(sender, new EventArgs<IMasterSource>(edited), item, scope);
                return;
            }

            // Each column group of a person is checked on its own, so one edit can fire several
            // topics. Changing both the name and the birth date fires PreferredPersonFactChanged
            // twice (Name, then BirthDate) plus PersonNameChanged.
            if (data is IDbPerson)
            {

                IPerson edited = dm.People.Get(data.ID);
                // A change of the preferred name fact id also counts as a name change. With int?
                // comparison, null against a value differs, and two nulls are equal.
                bool namechange =
                    !NextDbPerson.ArePersonNamesSame(args.OldValues, args.NewValues) ||
                    (int?)args.NewValues[IDbPersonMetaData.Name.PreferredFact] !=
                    (int?)args.OldValues[IDbPersonMetaData.Name.PreferredFact];
                if (namechange)
                {
                    WorkItem.EventTopics[EventTopicNames.PreferredPersonFactChanged].Fire(sender,
                        new EventArgs<Tuple<IPerson, FactTypeID>>(Tuple.Create<IPerson, FactTypeID>(edited, FactTypeID.Name)),
                         item, scope);

                    WorkItem.EventTopics[EventTopicNames.PersonNameChanged].Fire(sender,
                        new EventArgs<IPerson>(edited),
                        item, scope);
                }
                // String != compares contents and treats two nulls as equal, so a sex fact that
                // stays empty does not fire.
                if ((string)args.NewValues[IDbPersonMetaData.Sex.Fact] != (string)args.OldValues[IDbPersonMetaData.Sex.Fact] ||
                    (int?)args.NewValues[IDbPersonMetaData.Sex.PreferredFact] != (int?)args.OldValues[IDbPersonMetaData.Sex.PreferredFact])
                {
                    WorkItem.EventTopics[EventTopicNames.PreferredPersonFactChanged].Fire(sender,
                        new EventArgs<Tuple<IPerson, FactTypeID>>(Tuple.Create<IPerson, FactTypeID>(edited, FactTypeID.Sex)),
                         item, scope);
                }
                // Birth, death and burial each fire when the fact text, place text, encoded date
                // or preferred fact id differs.
                if ((string)args.NewValues[IDbPersonMetaData.Birth.Fact] != (string)args.OldValues[IDbPersonMetaData.Birth.Fact] ||
                    (string)args.NewValues[IDbPersonMetaData.Birth.PlaceFact]
                    != (string)args.OldValues[IDbPersonMetaData.Birth.PlaceFact] ||
                    (int?)args.NewValues[IDbPersonMetaData.Birth.FactDate]
                    != (int?)args.OldValues[IDbPersonMetaData.Birth.FactDate] ||
                    (int?)args.NewValues[IDbPersonMetaData.Birth.PreferredFact]
                    != (int?)args.OldValues[IDbPersonMetaData.Birth.PreferredFact])
                {
                    WorkItem.EventTopics[EventTopicNames.PreferredPersonFactChanged].Fire(sender,
                        new EventArgs<Tuple<IPerson, FactTypeID>>(Tuple.Create<IPerson, FactTypeID>(edited, FactTypeID.BirthDate)),
                         item, scope);
                }
                if ((string)args.NewValues[IDbPersonMetaData.Death.Fact] != (string)args.OldValues[IDbPersonMetaData.Death.Fact] ||
                    (string)args.NewValues[IDbPersonMetaData.Death.PlaceFact]
                    != (string)args.OldValues[IDbPersonMetaData.Death.PlaceFact] ||
                    (int?)args.NewValues[IDbPersonMetaData.Death.FactDate]
                    != (int?)args.OldValues[IDbPersonMetaData.Death.FactDate] ||
                    (int?)args.NewValues[IDbPersonMetaData.Death.PreferredFact]
                    != (int?)args.OldValues[IDbPersonMetaData.Death.PreferredFact])
                {
                    WorkItem.EventTopics[EventTopicNames.PreferredPersonFactChanged].Fire(sender,
                        new EventArgs<Tuple<IPerson, FactTypeID>>(Tuple.Create<IPerson, FactTypeID>(edited, FactTypeID.DeathDate)),
                         item, scope);
                }
                if ((string)args.NewValues[IDbPersonMetaData.Burial.Fact] != (string)args.OldValues[IDbPersonMetaData.Burial.Fact] ||
                    (string)args.NewValues[IDbPersonMetaData.Burial.PlaceFact]
                    != (string)args.OldValues[IDbPersonMetaData.Burial.PlaceFact] ||
                    (int?)args.NewValues[IDbPersonMetaData.Burial.FactDate]
                    != (int?)args.OldValues[IDbPersonMetaData.Burial.FactDate] ||
                    (int?)args.NewValues[IDbPersonMetaData.Burial.PreferredFact]
                    != (int?)args.OldValues[IDbPersonMetaData.Burial.PreferredFact])
                {
                    WorkItem.EventTopics[EventTopicNames.PreferredPersonFactChanged].Fire(sender,
                        new EventArgs<Tuple<IPerson, FactTypeID>>(Tuple.Create<IPerson, FactTypeID>(edited, FactTypeID.Burial)),
                         item, scope);
                }
                // A change to the alternate display preference fires Relationship_Updated with a
                // null relationship, then PreferredSpouseChanged for this person.
                if ((int?)args.NewValues[IDbPersonMetaData.AlternateDisplay.Preference] != (int?)args.OldValues[IDbPersonMetaData.AlternateDisplay.Preference])
                {
                    WorkItem.EventTopics[EventTopicNames.Relationship_Updated].Fire(sender,
                        new EventArgs<IRelationship>(null),
                         item, scope);
                    WorkItem.EventTopics[EventTopicNames.PreferredSpouseChanged].Fire(sender,
                        new EventArgs<IPerson>(edited),
                         item, scope);
                }
                // When the Photo column changes, the person's current photo is republished as a
                // media change, with the flag set to false.
                if (args.NewValues[IDbPersonMetaData.Photo] != args.OldValues[IDbPersonMetaData.Photo])
                {
                    MediaEventArgs mediaEventArgs = new MediaEventArgs(MediaEventArgs.MediaToList(edited.Photo));
                    WorkItem.EventTopics[EventTopicNames.MediaChanged].Fire(sender,
                        new EventArgs<Tuple<MediaEventArgs, bool>>(Tuple.Create<MediaEventArgs, bool>(mediaEventArgs, false)),
                         item, scope);
                }
                return;
            }

            // Place edits are all reported as PlaceNameChanged, whichever column changed.
            if (data is IDbPlace)
            {

                IPlace edited = dm.Places.Get((PlaceID)data.ID);
                WorkItem.EventTopics[EventTopicNames.PlaceNameChanged].Fire(sender,
                    new EventArgs<IPlace>(edited),
                     item, scope);
                return;
            }


            if (data is IDbRelationship)
            {

                // The relationship is reloaded by id so subscribers receive the updated domain
                // object.
                IRelationship edited = dm.Relationships.Get((RelationshipID)data.ID);
                WorkItem.EventTopics[EventTopicNames.Relationship_Updated].Fire(sender,
                    new EventArgs<IRelationship>(edited),
                     item, scope);
                return;
            }

            // From this branch on, the checks form an else-if chain instead of returning early. A
            // child link with a relationship id of 0 or less fires no Relationship_Updated.
            if (data is IDbChildRelationship)
            {
                IDbChildRelationship edited = data as IDbChildRelationship;
                RelationshipID editedRelId = (RelationshipID)edited.RelationshipId;
                if (editedRelId > 0)
                {
                    IRelationship edited2 = dm.Relationships.Get(editedRelId);
                    WorkItem.EventTopics[EventTopicNames.Relationship_Updated].Fire(sender,
                        new EventArgs<IRelationship>(edited2),
                         item, scope);
                }

                PersonID editedPersonId = (PersonID)edited.PersonId;
                if (editedPersonId > 0)
                {
                    // PreferredParentsChanged fires only when the RelToParents flag flips, for
                    // example from false to true. Other edits to the child link reach subscribers
                    // only through Relationship_Updated.
                    if ((bool)args.NewValues[IDbChildRelationshipMetaData.Members.RelToParents] !=
                        (bool)args.OldValues[IDbChildRelationshipMetaData.Members.RelToParents])
                    {
                        IPerson edited2 = dm.People.Get(editedPersonId);
                        WorkItem.EventTopics[EventTopicNames.PreferredParentsChanged].Fire(sender,
                        new EventArgs<Tuple<IPerson, bool>>(Tuple.Create<IPerson, bool>(edited2, false)),
                         item, scope);
                    }
                }
            }
            else if (data is IDbSetting)
            {
                // Settings are reloaded from the NextDB settings manager, not from IDataService.
                // Only the CurrentPerson and HomePerson names fire a topic, and each takes
                // IntValue as a person id.
                IDbSetting edited = _dbManager.NextDB.DbSettingsManager.Get(args.Data.ID);
                if (edited.Name == "CurrentPerson")
                {
                    IPerson edited2 = dm.People.Get(edited.IntValue);
                    WorkItem.EventTopics[EventTopicNames.PersonSelected].Fire(sender,
                        new EventArgs<Tuple<IPerson, bool>>(Tuple.Create<IPerson, bool>(edited2, false)),
                        item, scope);
                }
                else if (edited.Name == "HomePerson")
                {
                    IPerson edited2 = dm.People.Get(edited.IntValue);
                    WorkItem.EventTopics[EventTopicNames.HomePersonChanged].Fire(sender,
                            new EventArgs<IPerson>(edited2),
                             item, scope);
                }
            }
            else if (data is IDbSource)
            {
                // A source row is loaded as a citation with the same id.
                ICitation citation = dm.Citations.Get((SourceID)data.ID);
                WorkItem.EventTopics[EventTopicNames.SourceCitationEdited].Fire(sender,
                    new EventArgs<ICitation>(citation),
                     item, scope);
            }
            else if (data is IDbSourceLink)
            {
                // Source link edits carry no payload, so subscribers must requery what they show.
                WorkItem.EventTopics[EventTopicNames.SourceLinkChanged].Fire(sender, EventArgs.Empty,
                    item, scope);
            }
            else if (data is IDbTask)
            {

                ITask edited = dm.Tasks.Get((TaskID)data.ID);
                WorkItem.EventTopics[EventTopicNames.TaskChanged].Fire(sender,
                    new EventArgs<ITask>(edited),
                     item, scope);
            }
            else if (data is IDbTag)
            {
                // ToString requires both the old and the new tag name to be non-null. The pair
                // lets subscribers rename the tag in place.
                string oldName = args.OldValues[IDbTagMetaData.Members.Name].ToString();
                string newName = args.NewValues[IDbTagMetaData.Members.Name].ToString();
                WorkItem.EventTopics[EventTopicNames.TagChanged].Fire(sender, new EventArgs<Tuple<string, string>>(Tuple.Create<string, string>(oldName, newName)), item, scope);
            }
            else if (!(data is DbTagLink))
            {
                // Tag links fire nothing. Media files, notes and web links are handled here, and
                // any other type falls through without an event.
                if (data is IDbMediaFile)
                {

                    IMedia edited = dm.Media.Get((MediaID)data.ID);
                    bool ownerChanged = false;

                    // Both file blobs are decoded so their pixel sizes can be compared.
                    System.Drawing.Image oldImage = ImageUtils.ImageFromBytes(args.OldValues[IDbMediaFileMetaData.File.Data] as byte[]);
                    System.Drawing.Image newImage = ImageUtils.ImageFromBytes(args.NewValues[IDbMediaFileMetaData.File.Data] as byte[]);

                    // The flag is true only when both images decode and their sizes differ. A
                    // change from 800x600 to 600x800 gives true. A missing or undecodable old
                    // image, or an unchanged size, gives false.
                    if (oldImage != null && newImage != null)
                    {
                        ownerChanged = newImage.Size != oldImage.Size;
                    }

                    MediaEventArgs mediaEventArgs = new MediaEventArgs(MediaEventArgs.MediaToList(edited));
                    // Media and note changes always fire with Global scope, even when the behavior
                    // asked for a narrower one.
                    WorkItem.EventTopics[EventTopicNames.MediaChanged].Fire(sender,
                        new EventArgs<Tuple<MediaEventArgs, bool>>(Tuple.Create<MediaEventArgs, bool>(mediaEventArgs, ownerChanged)),
                        item, PublicationScope.Global);
                }
                else if (data is IDbNote)
                {

                    INote edited = dm.Notes.Get((NoteID)data.ID);
                    WorkItem.EventTopics[EventTopicNames.PersonNoteChanged].Fire(sender,
                        new EventArgs<INote>(edited), item, PublicationScope.Global);
                }
                else if (data is IDbWebLink)
                {
                    // LinkTable names the owner's table and Link gives its row id, both read from
                    // the new values. Links owned by a person fire WebLinkChanged. Links owned by
                    // a source fire SourceCitationEdited for the owning citation. Other owner
                    // tables, or an owner that can't be found, fire nothing.
                    var values = args.NewValues;
                    var LinkTable = (int)values[IDbWebLinkMetaData.Members.LinkTable];
                    var Link = (int)values[IDbWebLinkMetaData.Members.Link];
                    if (LinkTable == NextDbPersonMetaData.Table.LinkTableID)
                    {
                        IPerson person = dm.People.Get(Link);
                        if (person != null)
                        {
                            // The web link is fetched through the person's own container so the
                            // object matches the one the person holds.
                            IWebLink weblink = ((IWebLinkContainer)person).WebLinks.Get((WebLinkID)data.ID);
                            WorkItem.EventTopics[EventTopicNames.WebLinkChanged].Fire(sender,
                                new EventArgs<IWebLink>(weblink), item, scope);
                        }
                    }
                    else if (LinkTable == NextDbSourceMetaData.Table.LinkTableID)
                    {
                        ICitation citation = dm.Citations.Get((SourceID)Link);
                        if (citation != null)
                        {
                            WorkItem.EventTopics[EventTopicNames.SourceCitationEdited].Fire(sender,
                                new EventArgs<ICitation>(citation), item, scope);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Does nothing unless the data service is the concrete DataManager, since only that type
        /// exposes the sticky note manager. The note's processed flag decides whether the update
        /// reports it as added or as deleted.
        /// </summary>
        private void NotifyStickyNoteChanged(int stickyNoteId)
        {
            DataManager dm = WorkItem.Services.Get<IDataService>() as DataManager;

            if (dm != null)
            {
                TaldaTor.Shared.StickyNoteManager stickyNoteManager = dm.StickyNoteManager;
                IStickyNote note = stickyNoteManager.Get(stickyNoteId);
                // A null processed state counts as deleted, the same as true.
                bool deleted = stickyNoteManager.GetIsProcessedByStickyNoteId(note.ID) ?? true;

                // The count event is raised before the detail event, both keyed by the note's
                // person.
                stickyNoteManager.RaiseCountChangedEvent(note.PersonID);
                // Exactly one of Added and DeletedIds is set. Processed false gives Added with the
                // reloaded note and DeletedIds null. True or null gives DeletedIds holding the id
                // and Added null.
                stickyNoteManager.RaiseStickyNoteUpdateEvent(new StickyNotesUpdatedEventArgs
                                                                 {
                                                                     PersonID = note.PersonID,
                                                                     Added = (deleted
                                                                                  ? null
                                                                                  : new List<IStickyNote>(
                                                                                        new[]
                                                                                            {
                                                                                                stickyNoteManager.Get(
                                                                                                    stickyNoteId)
                                                                                            })),
                                                                     DeletedIds = (deleted
                                                                                       ? new List<int>(
                                                                                             new[] {stickyNoteId})
                                                                                       : null)
                                                                 });
            }
        }
        #endregion

        #region Code to notify/update when to refresh image and multimedia tabs

        /// <summary>
        /// Reads the owner type, owner id and media id from the link's raw Data array by column
        /// index. It then resolves the owning container and fires the caller-chosen topic with
        /// Global scope.
        /// </summary>
        private void NotifyMediaLinkChanged(IDataService dm, IDbMediaLink link, string topic)
        {
            // IntegralUnboxing converts the boxed column value whatever integral type it was
            // stored as.
            int otype = IntegralUnboxing.ToInt32(((IDbDataObject)link).Data[(int)IDbMediaLinkMetaData.Members.ObjectType]);

            int owner = IntegralUnboxing.ToInt32(((IDbDataObject)link).Data[(int)IDbMediaLinkMetaData.Members.ObjectID]);

            int mediaId = IntegralUnboxing.ToInt32(((IDbDataObject)link).Data[(int)IDbMediaLinkMetaData.Members.MultimediaObjectID]);

            IMedia mediaObject = dm.Media.Get((MediaID)mediaId);

            IMediaContainer mediaContainer = null;
            // Type code 2 loads from Facts, 5 from People, 7 from Relationships, 10 from
            // MasterSources and 16 from Citations. Any other code leaves the container null, and
            // no event fires.
            switch (otype)
            {
                case 2:
                    mediaContainer = dm.Facts.Get((FactID)owner) as IMediaContainer;
                    break;
                case 5:
                    mediaContainer = dm.People.Get(owner) as IMediaContainer;
                    break;
                case 7:
                    mediaContainer = dm.Relationships.Get((RelationshipID)owner) as IMediaContainer;
                    break;
                case 10:
                    mediaContainer = dm.MasterSources.Get((SourceID)owner) as IMediaContainer;
                    break;
                case 16:
                    mediaContainer = dm.Citations.Get((SourceID)owner) as IMediaContainer;
                    break;
                default:
                    break;
            }

            // A lookup that returns null, or an owner that is not an IMediaContainer, also skips
            // the event.
            if (mediaContainer != null)
            {
                WorkItem.EventTopics[topic].Fire(this, new MediaEventArgs(mediaContainer, MediaEventArgs.MediaToList(mediaObject)), WorkItem, PublicationScope.Global);
            }
        }
        #endregion

        /// <summary>
        /// Copies user settings from Settings and DateSettings into the static DateFormatInfo and
        /// DateAuthority objects that format and parse dates.
        /// </summary>
        private void InitializeDatePreferences()
        {
            string format = Settings.Default.DateOutputFormatString;

            ((FormatInfo)DateFormatInfo.Default).DefaultFormat = format;
            // CommonEra is true only when DateAncientFormat equals 1.
            DateFormatInfo.Default.CommonEra = (DateSettings.Default.DateAncientFormat == 1);
            DateFormatInfo.Default.FuzzinessText = DateSettings.Default.DateLabelAbt;
            // The ancient-format warning stays on until the already-asked setting is set.
            DateAuthority.AncientDateTypeWarning = !DateSettings.Default.AlreadyAskedAboutAncientFormat;

            // Any DateInputFormat other than 1 means day-before-month input.
            DateAuthority.DayBeforeMonth = !(DateSettings.Default.DateInputFormat == 1);
            DateAuthority.DoubleDateCutoffYear = DateSettings.Default.DateDoubleDateYear;
            DateAuthority.DoubleDateTreatment = Settings.Default.DateDoubleDateDecision;
            DateAuthority.CenturyTreatment = Settings.Default.OneTwoDigitYear;
        }

        #region Command Handlers

        #region Closing File Database

        /// <summary>
        /// CommandExecutionResult is set to false first, so it stays false if the user cancels at
        /// the sync prompt. It becomes true only after the close returns.
        /// </summary>
        [CommandHandler(CommandNames.CloseFtmDatabase)]
        public void CloseFtmDatabase(object sender, EventArgs e)
        {
            WorkItem.RootWorkItem.State[AppState.CommandExecutionResult] = false;
            // The upload service is fetched without the required flag and may be null. The working
            // sync service is required.
            var smkService = WorkItem.Services.Get<ISmkCloudTreeUploadService>();
            var syncService = WorkItem.Services.Get<IWorkingSyncService>(true);
            // Returns without closing when the sync check returns false, which is taken as the
            // user choosing not to stop the running sync.
            if (!CheckFileSyncState.CheckSyncAndAskUserToCancel(WorkItem, syncService,
                            GlobalStrings.Close + " " + GlobalStrings.ProductName,
                                string.Format(GlobalStrings.CancelUploading_CommonMessage, GlobalStrings.Fenbera, GlobalStrings.AndString + " " + GlobalStrings.Close.ToLower() + " " + GlobalStrings.ProductName),
                                GlobalStrings.StopAndClose, smkService))
                return;
            // Passing false means close errors are reported through the Warn Policy instead of
            // rethrown, and the current project setting is cleared.
            CloseFtmDatabase(false);
            WorkItem.RootWorkItem.State[AppState.CommandExecutionResult] = true;
        }

        /// <summary>
        /// This is the real close handler, but the above one is needed as the command handler
        /// </summary>
        /// <param name="exiting"></param>
        private void CloseFtmDatabase(bool exiting)
        {
            // Called with exiting set to true, any failure in the try block is rethrown after the
            // finally block runs. The finally block still releases the database whether or not the
            // close steps succeed.
            string name = null;
            try
            {
                // Closing notifications go out before navigation is reset and data is saved, while
                // the database is still usable.
                OnClosingFtmDatabase(null);
                NavigationManager navMgr = WorkItem.Services.Get<NavigationManager>();
                if (navMgr != null)
                {
                    navMgr.Reset();
                }
                // Pending changes are saved before the tree vault controller and sync service are
                // shut down.
                _dbManager.NextDB.SaveAllChanges();
                //remove sync service for the tree
                _treeVaultController.OnCloseFtmDatabase();
                // The history list service is removed so it does not outlive the closed tree.
                WorkItem.Services.Remove<IHistoryListService>();
                WorkItem.RootWorkItem.Services.Get<ISyncService>(true).CloseDatabase();

                var syncErrorLogManager = WorkItem.Services.Get<ISyncErrorLogManager>();
                // The sync error log manager is optional, so the null-conditional call is skipped
                // when it is not registered.
                syncErrorLogManager?.CloseSyncErrorLogReport();
            }
            catch (Exception ex)
            {
                if (exiting)
                    throw;
                ExceptionPolicy.HandleException(ex, "Warn Policy");
            }
            finally
            {
                // Runs even after a failed close, so listeners always learn the database has
                // closed.
                OnCloseFtmDatabase();
                if (!exiting)
                {
                    // The current project setting is kept when exiting.
                    Settings.Default.CurrentProject = String.Empty;
                }
                // The project id is reset in every case.
                FTM.Shared.FileUtils.FtmProjectId = Guid.Empty;
                // The data manager is released before the underlying storage is closed.
                DisposeDBManager();

                // Null storage is skipped. Setting the field to null after Close keeps a later
                // close from closing it twice.
                if (_dbStorage != null)
                {
                    if (string.IsNullOrEmpty(name))
                    {
                        name = _dbStorage.FileName;
                    }
                    _dbStorage.Close();
                    _dbStorage = null;
                }
                _dbInterface = null;
            }

            // CompactOnce asks the next blocking full collection to also compact the large object
            // heap, and the forced collection triggers that now, releasing memory held by the
            // closed tree.
            System.Runtime.GCSettings.LargeObjectHeapCompactionMode = System.Runtime.GCLargeObjectHeapCompactionMode.CompactOnce;
            System.GC.Collect();
        }

        /// <summary>
        /// Does nothing when no manager is open. Services are removed and the AccessDenied handler
        /// is unhooked before Dispose, so nothing resolves or calls into a disposed manager.
        /// </summary>
        private void DisposeDBManager()
        {
            if (_dbManager != null)
            {
                _treeVaultController.RemoveFileSyncSmkCloudService();
                ProjectSettingsProvider.DataProvider = null;
                WorkItem.Services.Remove<IDataService>();
                WorkItem.RootWorkItem.Services.Remove<IFtmDatabaseNext>();
                _dbManager.AccessDenied -= this._dbManager_AccessDenied;
                _dbManager.Dispose();
                _dbManager = null;
                // Passes the now-null field so the tree vault controller drops its reference too.
                _treeVaultController.SetDbManager(_dbManager);
            }
        }

        #endregion

        #endregion
    }
}
