/*
 * Links selected media items to a selected container, taking both from work item state. Run checks
 * each item with FindMediaHelper and looks up the container's database record. Items already
 * linked to that record are dropped, with a warning unless warnings are suppressed, and the rest
 * are gathered. The gathered items are then linked in one CommandLinkMedia scope and
 * MediaLinkAdded is published. Finally the work item's selected media is replaced by the list
 * actually linked, or cleared when none was.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using FTM.Shared;
using FTM.Shared.Constants;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;
using FTM.Data;
using FTM.Data.Commands.Media;
using FTM.Data.NextDB.Managers;

namespace FTM.Media.Controllers
{
    public class LinkMediaController : WorkItemController
    {
        [State(StateMemberNames.SelectedMediaContainer)]
        public IMediaContainer MediaContainer { get; set; }

        [State(StateMemberNames.SelectedMedia)]
        public IList<IMedia> MediaList { get; set; }

        [State("MediaSupressWarnings")]
        public bool SupressWarnings { get; set; }

        [EventPublication(EventTopicNames.MediaLinkAdded, PublicationScope.Global)]
        public event EventHandler<MediaEventArgs> MediaLinkAdded;

        [EventPublication(EventTopicNames.MediaChanged, PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<MediaEventArgs, bool>>> MediaChanged;

        private Dictionary<MediaID, SourceID> sourceMedia = new Dictionary<MediaID, SourceID>();

        [ServiceDependency]
        public IDataService DataService { get; set; }

        /// <summary>
        /// Finds the database record behind a domain object by testing its type in order (person,
        /// citation, fact, relationship, master source) and fetching by its ID cast to int, so the
        /// first matching interface wins. It returns null when DataService is not a DataManager or
        /// the object is none of these types, and a null result makes Run stop.
        /// </summary>
        private FTM.Data.DB.IDbDataObject GetDdDataObject(object ftmObject)
        {
            var DataManager = DataService as FTM.Data.DataManager;
            if (DataManager == null)
            {
                return null;
            }

            if (ftmObject is IPerson)
            {
                var person = ftmObject as IPerson;
                return DataManager.NextDB.DbPersonManager.Get((int)person.ID);
            }
            else if (ftmObject is ICitation)
            {
                var context = ftmObject as ICitation;
                return DataManager.NextDB.DbCitationManager.Get((int)context.ID);
            }
            else if (ftmObject is IFact)
            {
                var context = ftmObject as IFact;
                return DataManager.NextDB.DbFactManager.Get((int)context.ID);
            }
            else if (ftmObject is IRelationship)
            {
                var context = ftmObject as IRelationship;
                return DataManager.NextDB.DbRelationshipManager.Get((int)context.ID);
            }
            else if (ftmObject is IMasterSource)
            {
                var context = ftmObject as IMasterSource;
                return DataManager.NextDB.DbMasterSourceManager.Get((int)context.ID);
            }

            return null;
        }

        public override void Run()
        {
            // Without a container and at least one selected item nothing happens, and the
            // selection state is left untouched.
            if (MediaContainer != null && MediaList != null && MediaList.Count > 0)
            {
                IList<IMedia> validList = new List<IMedia>(MediaList.Count);
                IMedia mediaItem = null;
                string message = string.Empty;
                bool added = false;

                for (int i = 0; i < MediaList.Count; ++i)
                {
                    mediaItem = MediaList[i];

                    added = false;

                    // Items for which FindMediaHelper returns false are skipped silently; added is
                    // an out flag set by the helper, and it decides whether MediaChanged is raised
                    // below.
                    if (FindMediaHelper.FindMedia(WorkItem, mediaItem, out added))
                    {
                        IDbMediaLinkManager linkManager = (DataService as FTM.Data.DataManager)?.NextDB.DbMediaLinkManager;
                        FTM.Data.DB.IDbDataObject ddObject = GetDdDataObject(MediaContainer);

                        // A null item or an unresolved container record ends Run at once, so no
                        // item gathered so far is linked and the selection state is not updated.
                        if (mediaItem == null || ddObject == null)
                        {
                            return;
                        }

                        // A non-null link for this item ID and record means the link already
                        // exists, so the item is left out of validList. With no link manager the
                        // check yields null and the item counts as new.
                        if (linkManager?.GetMediaLink((int)mediaItem.ID, ddObject) != null)
                        {
                            if (MediaContainer is IFact)
                            {
                                message = GlobalStrings.LinkToMediaExistsFact;
                            }
                            else if (MediaContainer is IPerson)
                            {
                                message = GlobalStrings.LinkToMediaExistsPerson;
                            }
                            else if (MediaContainer is ICitation)
                            {
                                message = GlobalStrings.LinkToMediaExistsSource;
                            }
                            else
                            {
                                message = GlobalStrings.LinkToMediaExistsGeneric;
                            }

                            // The warning is shown once per duplicate item, so three duplicates
                            // give three message boxes unless SupressWarnings is set.
                            if (!SupressWarnings)
                            {
                                MessageBox.Show(message, GlobalStrings.LinkToMediaExistsCapation);
                            }
                        }
                        else
                        {
                            // MediaChanged carries only this item, with true as the second tuple
                            // value.
                            if (added)
                            {
                                MediaChanged.Raise(this, new EventArgs<Tuple<MediaEventArgs, bool>>(Tuple.Create(new MediaEventArgs(MediaContainer, new List<IMedia>(1) { mediaItem }), true)));
                            }

                            validList.Add(mediaItem);
                        }
                    }
                }

                if (validList.Count > 0)
                {
                    // Linking, publishing and storing the selection all happen inside one
                    // CommandLinkMedia scope.
                    using (new CommandLinkMedia())
                    {
                        BusinessRules.Media.Link(MediaContainer, validList);
                        MediaLinkAdded.Raise(this, new MediaEventArgs(MediaContainer, validList));
                        // Subscribers and later commands see only the items actually linked; for
                        // example, three selected items with one duplicate leave two.
                        WorkItem.State[StateMemberNames.SelectedMedia] = validList;
                    }
                }
                else
                {
                    WorkItem.State[StateMemberNames.SelectedMedia] = null;
                }
            }
        }
    }
}
