/*
 * Links the selected media to one or more containers such as persons, facts or citations. Run
 * builds the target list, where a single selected container wins over the container list. For each
 * media item that FindMediaHelper.FindMedia accepts, it looks up the container's database record
 * and the existing media link through NextDB. Media not yet linked go into a bucket for that
 * container, and pairs that are already linked produce a warning instead. Finally one link command
 * wraps BusinessRules.Media.Link for each non-empty bucket, MediaLinkAdded is raised per
 * container, and the SelectedMedia state is replaced by the media actually linked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data;
using FTM.Data.Commands.CommandCreators;
using FTM.Data.Commands.Media;
using FTM.Data.DB;
using FTM.Data.NextDB.Managers;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Controllers
{
    /// <summary>
    /// LinkMediaController.
    /// </summary>
    public class LinkMediaController : Microsoft.Practices.SmartClient.Library.WorkItemController
    {
        #region Private Data Members

        private Dictionary<MediaID, SourceID> sourceMedia;

        #endregion // Private Data Members

        #region Event Publications

        /// <summary> Raised when media linked to something.</summary>
        [EventPublication("MediaLinkAdded", Microsoft.Practices.CompositeUI.EventBroker.PublicationScope.Global)]
        public event EventHandler<MediaEventArgs> MediaLinkAdded;

        /// <summary> Raised when media changed.</summary>
        [EventPublication("MediaChanged", Microsoft.Practices.CompositeUI.EventBroker.PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<Tuple<MediaEventArgs, bool>>> MediaChanged;

        #endregion // Event Publications...

        #region Service Dependencies...

        /// <summary>Gets or sets the data service.</summary>
        [ServiceDependency]
        public IDataService DataService { get; set; }

        #endregion // Service Dependencies

        #region State Dependencies...

        /// <summary> Gets or sets selected media container.</summary>
        [State("SelectedMediaContainer")]
        public IMediaContainer MediaContainer { get; set; }

        /// <summary> Gets or sets selected media container.</summary>
        [State("SelectedMediaContainerList")]
        public IList<IMediaContainer> MediaContainerList { get; set; }

        /// <summary> Gets or sets selected media.</summary>
        [State("SelectedMedia")]
        public IList<IMedia> MediaList { get; set; }

        /// <summary> Gets or sets flag that suppress yes-not message box.</summary>
        [State("MediaSupressWarnings")]
        public bool SupressWarnings { get; set; }

        #endregion // State Dependencies...

        #region Constructors

        public LinkMediaController()
        {
            sourceMedia = new Dictionary<MediaID, SourceID>();
        }

        #endregion // Constructors

        #region Private Methods

        /// <summary>
        /// Maps a person, citation, fact, relationship or master source to its NextDB record by its
        /// ID cast to int, testing the types in that order. Returns null when the data service is
        /// not a DataManager or the object is none of these types.
        /// </summary>
        private IDbDataObject GetDdDataObject(object ftmObject)
        {
            if (!(DataService is DataManager dataManager))
            {
                return null;
            }

            if (ftmObject is IPerson)
            {
                var person = ftmObject as IPerson;
                return dataManager.NextDB.DbPersonManager.Get((int) person.ID);
            }

            if (ftmObject is ICitation)
            {
                var citation = ftmObject as ICitation;
                return dataManager.NextDB.DbCitationManager.Get((int) citation.ID);
            }

            if (ftmObject is IFact)
            {
                var fact = ftmObject as IFact;
                return dataManager.NextDB.DbFactManager.Get((int) fact.ID);
            }
            
            if (ftmObject is IRelationship)
            {
                var rel = ftmObject as IRelationship;
                return dataManager.NextDB.DbRelationshipManager.Get((int) rel.ID);
            }

            if (ftmObject is IMasterSource)
            {
                var ms = ftmObject as IMasterSource;
                return dataManager.NextDB.DbMasterSourceManager.Get((int) ms.ID);
            }

            return null;
        }

        #endregion // Private Methods...

        #region Public Methods

        /// <summary> Runs the sequence.</summary>
        public override void Run()
        {
            // Run needs a target, either a single container or a non-empty container list, and at
            // least one media item; otherwise it does nothing.
            if (MediaContainer == null && !(MediaContainerList?.Count > 0))
            {
                return;
            }

            if (MediaList is null || MediaList.Count <= 0)
            {
                return;
            }

            IList<IMedia> resultMediaList = new List<IMedia>(MediaList.Count);

            IMedia media = null;
            string message = string.Empty;
            bool added = false;

            // When a single container is set, the list state is ignored.
            IList<IMediaContainer> mediaContainerList = MediaContainer == null ? MediaContainerList : new List<IMediaContainer> { MediaContainer };
            // Keyed by the container object itself, so each container has its own entry.
            var containerMedia = new Dictionary<IMediaContainer, IList<IMedia>>();

            for (int i = 0; i < MediaList.Count; i++)
            {
                media = MediaList[i];
                added = false;
                // Becomes true once this media is linked to at least one target container in this
                // pass.
                bool mediaAdded = false;

                // Only media that FindMediaHelper.FindMedia reports as found are processed; its
                // out flag added decides whether MediaChanged is raised below.
                if (FindMediaHelper.FindMedia(WorkItem, media, out added))
                {
                    // Check if we add MediaLink before
                    IDbMediaLinkManager mediaLinkMgr = (DataService as DataManager)?.NextDB.DbMediaLinkManager;
                    foreach (var mediaContainer in mediaContainerList)
                    {
                        var containerId = mediaContainer;
                        // A bucket is created for every container even if nothing ends up in it;
                        // the second loop skips the empty ones.
                        if(!containerMedia.TryGetValue(containerId, out var mediaListForContainer))
                        {
                            mediaListForContainer = new List<IMedia>();
                            containerMedia.Add(containerId, mediaListForContainer);
                        }
                        IDbDataObject containerObject = GetDdDataObject(mediaContainer);
                        // A missing media item or a container with no database record ends Run at
                        // once, so no links are made for any media and the SelectedMedia state is
                        // left unchanged.
                        if (media == null || containerObject == null)
                        {
                            return;
                        }

                        // An existing link for this media and container means the pair is skipped
                        // and a message is prepared instead.
                        IDbMediaLink mediaLink = mediaLinkMgr?.GetMediaLink((int) media.ID, containerObject);
                        if (mediaLink != null)
                        {
                            // The message is chosen by container type, checked as fact, person,
                            // citation, and then a generic text.
                            if (mediaContainer is IFact)
                            {
                                message = GlobalStrings.LinkToMediaExistsFact;
                            }
                            else if (mediaContainer is IPerson)
                            {
                                message = GlobalStrings.LinkToMediaExistsPerson;
                            }
                            else if (mediaContainer is ICitation)
                            {
                                message = GlobalStrings.LinkToMediaExistsSource;
                            }
                            else
                            {
                                message = GlobalStrings.LinkToMediaExistsGeneric;
                            }

                            // The message box appears only when warnings are not suppressed and no
                            // container list is set, so linking to several containers stays
                            // silent.
                            if (!SupressWarnings)
                            {
                                if ((MediaContainerList?.Count ?? 0) == 0)
                                {
                                    System.Windows.Forms.MessageBox.Show(message, GlobalStrings.LinkToMediaExistsCapation);
                                }
                            }
                        }
                        else
                        {
                            if (added)
                            {
                                // Raised in each container pass that finds no existing link,
                                // carrying the single MediaContainer and this media, with the flag
                                // true.
                                MediaChanged.Raise(this, new FTM.Shared.EventArgs<Tuple<MediaEventArgs, bool>>(Tuple.Create(new MediaEventArgs(MediaContainer, new List<IMedia> { media }), true)));
                            }
                            mediaListForContainer.Add(media);
                            mediaAdded = true;
                        }
                    }
                    
                }

                // Example: for media M with containers P1 (already linked) and P2, M goes into
                // P2's bucket only and still lands in the result list.
                if (mediaAdded)
                {
                    resultMediaList.Add(media);
                }
            }

            if (resultMediaList.Count > 0 && mediaContainerList.Count > 0)
            {
                // A single container uses the combinable command with a creation message; several
                // containers use the overload that takes the container count.
                using (mediaContainerList.Count == 1
                           ? MediaCommandCreator.Create<CommandLinkMedia>(resultMediaList, mediaContainerList.FirstOrDefault(), isCombinable: true, showCreationMessage: true)
                           : MediaCommandCreator.Create<CommandLinkMedia>(resultMediaList, mediaContainerList.Count))
                {
                    foreach (var mediaContainer in mediaContainerList)
                    {
                        var containerId = mediaContainer;
                        // Containers whose bucket is missing or empty are skipped, so no link or
                        // event is produced for them.
                        containerMedia.TryGetValue(containerId, out var mediaList);
                        if (null != mediaList && mediaList.Count > 0)
                        {
                            BusinessRules.Media.Link(mediaContainer, mediaList);
                            MediaLinkAdded.Raise(this, new MediaEventArgs(mediaContainer, mediaList));
                        }
                    }
                }
            }

            //
            // Now put those that have been added in the state
            //
            base.WorkItem.State["SelectedMedia"] = resultMediaList.Any() ? resultMediaList : null;

            return;
        }

        /// <summary>
        /// Returns the ID of a fact, person or citation as int; null or any other container type
        /// gives 0.
        /// </summary>
        private int GetIdFromMediaContainer(IMediaContainer mediaContainer)
        {
            if (mediaContainer is null)
                return 0;
            if (mediaContainer is IFact )
            {
                return (int)((IFact)mediaContainer).ID;
            }
            else if (mediaContainer is IPerson)
            {
                return (int)((IPerson)mediaContainer).ID;
            }
            else if (mediaContainer is ICitation)
            {
                return (int)((ICitation)mediaContainer).ID;
            }
            return 0;
        }
        #endregion // Public Methods
    }
}
