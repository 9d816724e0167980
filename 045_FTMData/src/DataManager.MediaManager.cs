/*
 * Builds the media part of DataManager: MyMediaManager turns database media-file records into
 * IMedia objects, creates and deletes them, lists them and resolves which people, relationships,
 * facts, citations and master sources link to a medium. Create, folder-create and delete first
 * check read-only mode and return null without writing when it is on. Sorted lists come back as
 * tasks: some are built on the thread pool, others from the database manager's own sorted queries,
 * with records inflated through InflateImpl. The person and master-source filters serve FindAll
 * either item by item through Match or, when their Match is the predicate handed to InnerFindAll,
 * with one direct GetAll query. MyNoteManager caches notes and drops a cached note when the
 * database reports it deleted.
 */
using System;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;

using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

using FTM.Shared;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Managers;
using FTM.Data.NextDB.Sort;
using FTM.Data.Sort;

namespace FTM.Data
{
    public sealed partial class DataManager : IDataService,
                                        IDisposable,
                                        IMediaContainer,
                                        IGeneralCitationContainer,
                                        ITaskContainer,
                                        IKinshipManager,
                                        IManagersProvider,
                                        IFactContainer
    {
        partial class MyMediaManager : MediaManager,
                                IFtmMediaManager
        {
            /// <summary>
            /// Resolves a media link to the object that owns it, picking the manager by the table
            /// name of the link's TableId. An unknown table throws NotSupportedException. A missing
            /// owner, or one that is not an IMediaContainer, gives null. Otherwise the link is
            /// wrapped in FtmLinkedMedia along with the owner's media collection, cast with as, so
            /// that argument is null when the collection is not an IMediaManager.
            /// </summary>
            IMedia _Inflate(FTM.Data.DB.IDbMediaLink dbMediaLink) {

                IMediaContainer/*!*/ mediaContainer;

                // "Source" rows are citations and go to CitationManager; "MasterSource" rows go to
                // SourceManager. Both cast the link id to SourceID.
                switch (NextDbUtil.DataObjects[dbMediaLink.TableId].Table.TableName) {
                    case "Person":
                        mediaContainer = _managersProvider.PersonManager.Get(dbMediaLink.LinkId) as IMediaContainer;
                        break;
                    case "Relationship":
                        mediaContainer = _managersProvider.RelationshipManager.Get((RelationshipID)dbMediaLink.LinkId) as IMediaContainer;
                        break;
                    case "Fact":
                        mediaContainer = _managersProvider.FactManager.Get((FactID)dbMediaLink.LinkId) as IMediaContainer;
                        break;
                    case "Source":
                        mediaContainer = _managersProvider.CitationManager.Get((SourceID)dbMediaLink.LinkId) as IMediaContainer;
                        break;
                    case "MasterSource":
                        mediaContainer = _managersProvider.SourceManager.Get((SourceID)dbMediaLink.LinkId) as IMediaContainer;
                        break;
                    default:
                        throw new NotSupportedException();
                }

                // GetReferences relies on this null to drop links whose owner is gone.
                if (mediaContainer == null) {
                    return null;
                }

                return new/*!*/ FtmLinkedMedia(_managersProvider,
                                                dbMediaLink,
                                                mediaContainer.Media as IMediaManager);
            }

            /// <summary>
            /// Read-only mode returns null and writes nothing.
            /// </summary>
            protected override IMedia InnerCreate(MediaData mediaData)
            {
                if (_managersProvider.CheckReadOnly()) {
                    return null;
                }

                var dbMedia = _dbMediaFileManager.CreateMediaFile(mediaData);
                // Media going into a folder or album, or being one, is read back whole to take
                // those columns (the file's records know one kind of container: an album is kept
                // as a folder).
                bool container = mediaData.FileType == FileTypeEnum.Folder || mediaData.FileType == FileTypeEnum.Album;
                // Example: a photo with ParentID 0 keeps its first record unchanged; a photo with
                // ParentID 5 is read back and saved with IsFolder false and ParentId 5; an album
                // with ParentID 0 is read back and saved with IsFolder true and ParentId 0.
                if (mediaData.ParentID != 0 || container) {
                    dbMedia = _dbMediaFileManager.Get(dbMedia.ID);
                    dbMedia.IsFolder = container;
                    dbMedia.ParentId = mediaData.ParentID;
                    _dbMediaFileManager.SaveObject(dbMedia);
                }
                // Inflate receives the id of the stored record, so the returned IMedia matches
                // what was saved.
                return Inflate((MediaID)dbMedia.ID, dbMedia);
            }

            /// <summary>
            /// The folder gets the name as its caption and an empty filename, and is then saved
            /// with IsFolder set and the given parent.
            /// </summary>
            public override IMedia CreateFolder(string name, int parentFolderId)
            {
                if (_managersProvider.CheckReadOnly()) {
                    return null;
                }

                // Read back whole: a new record holds only the columns it was created with.
                var dbMedia = _dbMediaFileManager.Get(_dbMediaFileManager.CreateMediaFile(new MediaData { Caption = name, Filename = string.Empty }).ID);
                dbMedia.IsFolder = true;
                dbMedia.ParentId = parentFolderId;
                _dbMediaFileManager.SaveObject(dbMedia);
                return Inflate((MediaID)dbMedia.ID, dbMedia);
            }

            /// <summary>
            /// Copies the record's columns into a new MediaData before removing the record, so the
            /// caller gets the values the record held before deletion. A medium that is not an
            /// FtmMedia makes the cast throw InvalidCastException.
            /// </summary>
            protected override MediaData InnerDelete(IMedia media)
            {
                if (_managersProvider.CheckReadOnly()) {
                    return null;
                }

                FtmMedia/*!*/ ftmMedia = (FtmMedia/*!*/) media;

                var mediaData = new MediaData();
                DbMediaFileManager.InitializeMediaDataWithDbMedia(mediaData, ftmMedia.Record);

                _dbMediaFileManager.RemoveObject(ftmMedia.Record);
                return mediaData;
            }

            /// <summary>
            /// Loads every media-file record and inflates each one. No type filter is applied, so
            /// folders and albums are in the list too.
            /// </summary>
            protected override IList<IMedia/*!*/>/*!*/ InnerGetAll() {

                return new List<FTM.Data.DB.IDbMediaFile/*!*/>(_dbMediaFileManager.NextDB.DbMediaFileManager.GetAll())
                            .ConvertAll<IMedia>(dbMedia => Inflate((MediaID)dbMedia.ID, dbMedia));
            }
            /// <summary>
            /// The deep flag is not used: both overloads return the same flat list.
            /// </summary>
            protected override IList<IMedia/*!*/> /*!*/ InnerGetAll(bool deep)
            {
                return InnerGetAll();
            }

            /// <summary>
            /// Returns null when no record has that id.
            /// </summary>
            protected override IMedia InnerGet(MediaID id) {

                IMedia/*?*/ media = null;
                var dbMedia = _dbMediaFileManager.Get((int)id);

                if (dbMedia != null) {
                    media = Inflate((MediaID)dbMedia.ID, dbMedia);
                }

                return media;
            }

            /// <summary>
            /// When the predicate is a method bound to an IFilter&lt;IMedia&gt; instance, for
            /// example someFilter.Match, the filter's own GetAll query replaces the test of each
            /// medium. Any other predicate falls through to the base scan.
            /// </summary>
            protected override IList<IMedia/*!*/>/*!*/ InnerFindAll(Predicate<IMedia> match)
            {
                if (match.Target is IFilter<IMedia>) {
                    return (match.Target as IFilter<IMedia>).GetAll();
                }

                return base.InnerFindAll(match);
            }

            /// <summary>
            /// Returns one linked-media wrapper for each link whose owner still resolves. Any
            /// IMedia that is not an FtmMedia gives an empty list, and a link to an unsupported
            /// table throws from _Inflate.
            /// </summary>
            public override /*! */IList<IMedia/*!*/>/*!*/ GetReferences(IMedia media) {

                List <IMedia/*!*/ > /*!*/ mediaList = new List<IMedia/*!*/>();

                var ftmMedia = media as FtmMedia;

                if (ftmMedia != null) {

                    foreach (var mediaLink in ftmMedia.Record.MediaLinks) {
                        var m = _Inflate(mediaLink);
                        if (m != null) {
                            mediaList.Add(m);
                        }
                    }
                }

                return mediaList;
            }

            /// <summary>
            /// Runs on the thread pool. It keeps only albums and orders them by caption, ignoring
            /// case under the current culture, so "beach", "Birthday", "cats" come out in that
            /// order.
            /// </summary>
            public Task<IFtmAlbumSortedList> GetSortedAlbums() {
                return Task.Run<IFtmAlbumSortedList>(() => {
                    var albums = new MediaList();
                    albums.AddRange(GetAll().Where(m => m.FileType == FileTypeEnum.Album)
                        .OrderBy(m => m.Caption, StringComparer.CurrentCultureIgnoreCase));
                    return new FtmAlbumSortedList(albums);
                });
            }

            /// <summary>
            /// Builds one MediaLinkData for each link on the medium, holding the owner's id, type
            /// and title, and checks for cancellation before each link. The token is also passed to
            /// Task.Run, so a token already canceled gives a canceled task. Unlike _Inflate, an
            /// unknown table here is skipped instead of throwing.
            /// </summary>
            public Task<IMediaLinksSortedByOwnerList> GetReferencesSortedByOwnerTitle(int mediaId, string nameFormat, System.Threading.CancellationToken cancellationToken) {
                return Task.Run<IMediaLinksSortedByOwnerList>(() => {
                    var links = new List<MediaLinkData>();
                    var ftmMedia = Get((MediaID)mediaId) as FtmMedia;
                    if (ftmMedia != null) {
                        foreach (var mediaLink in ftmMedia.Record.MediaLinks) {
                            cancellationToken.ThrowIfCancellationRequested();
                            var link = new MediaLinkData { MediaFileId = mediaId, OwnerId = mediaLink.LinkId };
                            object owner;
                            switch (NextDbUtil.DataObjects[mediaLink.TableId].Table.TableName) {
                                case "Person":
                                    owner = _managersProvider.PersonManager.Get(mediaLink.LinkId);
                                    break;
                                case "Relationship":
                                    owner = _managersProvider.RelationshipManager.Get((RelationshipID)mediaLink.LinkId);
                                    break;
                                case "Fact":
                                    // A fact's link is listed under the fact's owner.
                                    link.FactId = mediaLink.LinkId;
                                    // The link is filed under the fact's owner: OwnerId becomes
                                    // the person's or relationship's ID, or 0 for any other owner,
                                    // while FactId keeps the fact. A missing fact or one that is
                                    // not IOwned leaves owner null, and the link is skipped below.
                                    owner = (_managersProvider.FactManager.Get((FactID)mediaLink.LinkId) as IOwned)?.Owner;
                                    link.OwnerId = owner is IPerson p ? (int)p.ID : owner is IRelationship r ? (int)r.ID : 0;
                                    break;
                                case "Source":
                                    owner = _managersProvider.CitationManager.Get((SourceID)mediaLink.LinkId);
                                    break;
                                case "MasterSource":
                                    owner = _managersProvider.SourceManager.Get((SourceID)mediaLink.LinkId);
                                    break;
                                default:
                                    owner = null;
                                    break;
                            }
                            if (owner == null) {
                                continue;
                            }
                            // Known owners are reported by interface type, so callers can group
                            // links without depending on concrete classes. Any other owner reports
                            // its runtime type.
                            link.OwnerType = owner is IPerson ? typeof(IPerson) : owner is IRelationship ? typeof(IRelationship)
                                : owner is ICitation ? typeof(ICitation) : owner is IMasterSource ? typeof(IMasterSource) : owner.GetType();
                            // People are titled by their name formatted with nameFormat; every
                            // other owner is titled by ToString().
                            link.OwnerTitle = owner is IPerson person ? person.Name.ToString(nameFormat) : owner.ToString();
                            links.Add(link);
                        }
                    }
                    return new MediaLinksSortedByOwnerList(links);
                }, cancellationToken);
            }

            /// <summary>
            /// Counts records in the database rather than cached objects.
            /// </summary>
            public override int Count {
                get {
                    return _dbMediaFileManager.MediaCount;
                }
            }

            /// <summary>
            /// Adapter handed to FtmMediaSortedList so that records in a sorted list are turned
            /// into IMedia through this manager's Inflate.
            /// </summary>
            IMedia InflateImpl(FTM.Data.DB.IDbMediaFile/*!*/ dbObj) {
                return Inflate((MediaID)dbObj.ID, dbObj);
            }

            /// <summary>
            /// The sort key is the caption when the UseMediaCaptionInsteadOfFilename setting is on,
            /// and the filename otherwise. Because the continuation is OnlyOnRanToCompletion, a
            /// query task that ends faulted or canceled never wraps t.Result, and the returned task
            /// ends canceled.
            /// </summary>
            public Task<IFtmMediaSortedList> GetSortedPhotosMedia() {

                var sortOrder = FTM.Shared.Settings.Default.UseMediaCaptionInsteadOfFilename ? MediaFileSortOrder.MediaCaption : MediaFileSortOrder.Filename;
                return _dbMediaFileManager
                            .GetSortedPhotosMedia(sortOrder, null, true)
                            .IgnoreExceptions()
                            .ContinueWith(t =>
                                            {
                                                return (IFtmMediaSortedList)new FtmMediaSortedList(t.Result, InflateImpl);
                                            },
                                            TaskContinuationOptions.OnlyOnRanToCompletion);
            }

            /// <summary>
            /// Same pattern as GetSortedPhotosMedia, using the database's stories query.
            /// </summary>
            public Task<IFtmMediaSortedList/*!*/> GetSortedStoriesMedia()
            {
                var sortOrder = FTM.Shared.Settings.Default.UseMediaCaptionInsteadOfFilename ? MediaFileSortOrder.MediaCaption : MediaFileSortOrder.Filename;
                return _dbMediaFileManager
                    .GetSortedStoriesMedia(sortOrder, null, true)
                    .IgnoreExceptions()
                    .ContinueWith(t =>
                                    {
                                        return (IFtmMediaSortedList/*!*/) new FtmMediaSortedList(t.Result, InflateImpl);
                                    },
                                    TaskContinuationOptions.OnlyOnRanToCompletion);
            }

            /// <summary>
            /// The category name is looked up as a tag on the media-file table, and that tag
            /// selects the media the database sorts.
            /// </summary>
            public Task<IFtmMediaSortedList> GetSortedAssociatedMediaFilteredByCategory(string categoryName)
            {

                var tag = _managersProvider.NextDB.DbTagManager.GetTag(categoryName, NextDbUtil.MediaFile);

                var sortOrder = FTM.Shared.Settings.Default.UseMediaCaptionInsteadOfFilename ? MediaFileSortOrder.MediaCaption : MediaFileSortOrder.Filename;
                return _dbMediaFileManager
                        .GetSortedForSpecificObjectBySortOrder(sortOrder, tag, false, true)
                        .IgnoreExceptions()
                        .ContinueWith(t =>
                                        {
                                            return (IFtmMediaSortedList)new FtmMediaSortedList(t.Result, InflateImpl);
                                        },
                                        TaskContinuationOptions.OnlyOnRanToCompletion);
            }

            /// <summary>
            /// Waits for the category list, then collects the ids of all media whose ParentId
            /// equals folderId and hands them to the list as its filter. With FoldersOnly set only
            /// folders qualify. Example: for folderId 7, a folder with parent 7 is kept, a photo
            /// with parent 7 is kept only without FoldersOnly, and anything with parent 3 is
            /// dropped. The scan runs over every medium, not only those in the category list.
            /// </summary>
            public async Task<IFtmMediaSortedList> GetSortedAssociatedMediaFilteredByCategory(string categoryName, MediaSortedListOptions options, int folderId)
            {
                var list = await GetSortedAssociatedMediaFilteredByCategory(categoryName);
                var ids = new List<int>();
                foreach (IMedia media in _managersProvider.MediaManager.GetAll())
                    if (media.ParentId == folderId
                        && ((options & MediaSortedListOptions.FoldersOnly) == 0 || media.FileType == FileTypeEnum.Folder))
                        ids.Add((int)media.ID);
                await list.SetFilteredIds(ids);
                return list;
            }

            /// <summary>
            /// Scans all media and stops at the first filename ImageUtils accepts as an image. An
            /// empty media set gives false.
            /// </summary>
            public bool HasImages
            {
                get
                {
                    foreach (IMedia media in _managersProvider.MediaManager.GetAll())
                        if (FTM.Shared.ImageUtils.IsImage(media.Filename))
                            return true;
                    return false;
                }
            }

            /// <summary>
            /// Same pattern, over media the database reports as uncategorized.
            /// </summary>
            public Task<IFtmMediaSortedList/*!*/> GetSortedUncategorizedMedia()
            {
                var sortOrder = FTM.Shared.Settings.Default.UseMediaCaptionInsteadOfFilename ? MediaFileSortOrder.MediaCaption : MediaFileSortOrder.Filename;
                return _dbMediaFileManager
                        .GetSortedUncategorizedMedia(sortOrder, true)
                        .IgnoreExceptions()
                        .ContinueWith(t =>
                                        {
                                            return (IFtmMediaSortedList/*!*/) new FtmMediaSortedList(t.Result, InflateImpl);
                                        },
                                        TaskContinuationOptions.OnlyOnRanToCompletion);
            }

            /// <summary>
            /// Same pattern, over the database's unlinked-person query.
            /// </summary>
            public Task<IFtmMediaSortedList> GetSortedUnlinkedPersonMedia()
            {
                var sortOrder = FTM.Shared.Settings.Default.UseMediaCaptionInsteadOfFilename ? MediaFileSortOrder.MediaCaption : MediaFileSortOrder.Filename;
                return _dbMediaFileManager
                        .GetSortedUnlinkedPersonMedia(sortOrder, true)
                        .IgnoreExceptions()
                        .ContinueWith(t =>
                                        {
                                            return (IFtmMediaSortedList)new FtmMediaSortedList(t.Result, InflateImpl);
                                        },
                                        TaskContinuationOptions.OnlyOnRanToCompletion);
            }

            /// <summary>
            /// Same pattern, over the database's unlinked-master-source query.
            /// </summary>
            public Task<IFtmMediaSortedList> GetSortedUnlinkedMasterSourceMedia() {
                var sortOrder = FTM.Shared.Settings.Default.UseMediaCaptionInsteadOfFilename ? MediaFileSortOrder.MediaCaption : MediaFileSortOrder.Filename;
                return _dbMediaFileManager
                        .GetSortedUnlinkedMasterSourceMedia(sortOrder, true)
                        .IgnoreExceptions()
                        .ContinueWith(t =>
                                        {
                                            return (IFtmMediaSortedList)new FtmMediaSortedList(t.Result, InflateImpl);
                                        },
                                        TaskContinuationOptions.OnlyOnRanToCompletion);
            }
        }

        /// <summary>
        /// Tests media against one person. PersonID.None means no person is linked, and the Any
        /// value means at least one person is linked.
        /// </summary>
        class MediaPersonFilter : IFilter<IMedia>
        {
            IManagersProvider _managersProvider;

            internal PersonID _personId;
            /// <summary>
            /// The constructor does not set this field. GetAll reads its ID for a specific person,
            /// so it must be assigned before that call.
            /// </summary>
            internal IPerson _person;
            /// <summary>
            /// When set, also counts media reached through the person's facts, relationships and
            /// their sources.
            /// </summary>
            internal bool _deep;

            internal MediaPersonFilter(IManagersProvider managerProvider, PersonID personId, bool deep) {
                _managersProvider = managerProvider;
                
                _personId = personId;
                _deep = deep;
            }

            /// <summary>
            /// Casts to FtmMedia to reach the record. The deep flag chooses AllAssociatedPeople
            /// over AssociatedPeople.
            /// </summary>
            public bool Match(IMedia m) {
                var dbMedia = ((FtmMedia)m).Record;

                IList<FTM.Data.DB.IDbPerson> readOnlyCollection;

                if (_deep) {
                    readOnlyCollection = dbMedia.AllAssociatedPeople;
                }
                else {
                    readOnlyCollection = dbMedia.AssociatedPeople;
                }

                if (_personId == PersonID.None) {
                    return readOnlyCollection.Count == 0;
                }

                if (_personId == PersonID.Any) {
                    return readOnlyCollection.Count > 0;
                }

                // For a specific person, loads that person's record and checks whether the
                // medium's people include it.
                return readOnlyCollection.Contains(_managersProvider.NextDB.DbPersonManager.Get((int)_personId));
            }

            public IList<IMedia> GetAll() {


                // The None and Any cases are answered by database queries, with each record mapped
                // back to IMedia through MediaManager.Get.
                if (_personId == PersonID.None) {
                    return new List<FTM.Data.DB.IDbMediaFile/*!*/>(_managersProvider.NextDB.DbMediaFileManager.MediaNotLinkedToAnyPerson).
                                    ConvertAll<IMedia>(dbMedia => _managersProvider.MediaManager.Get((MediaID)dbMedia.ID));
                }

                // Compares against SourceID.Any as integers; a match returns the media linked to
                // any person.
                if ((int)_personId == (int)SourceID.Any) {
                    return new List<FTM.Data.DB.IDbMediaFile/*!*/>(_managersProvider.NextDB.DbMediaFileManager.MediaLinkedToAnyPerson).
                                    ConvertAll<IMedia>(dbMedia => _managersProvider.MediaManager.Get((MediaID)dbMedia.ID));
                }

                var dbPerson = _managersProvider.NextDB.DbPersonManager.Get((int)_person.ID);
                // Starts with media attached to the person directly.
                var mediaFiles = new List<FTM.Data.DB.IDbMediaFile>(dbPerson.MediaFiles);

                // Adds media on each fact and on that fact's sources, then on each relationship,
                // its facts and their sources. List.AddRange keeps duplicates, so a photo on both
                // the person and a fact appears twice.
                if (_deep) {
                    foreach (var fact in dbPerson.Facts) {
                        mediaFiles.AddRange(fact.MediaFiles);

                        foreach (var source in fact.Sources) {
                            mediaFiles.AddRange(source.MediaFiles);
                        }
                    }

                    foreach (var relationship in dbPerson.Relationships) {
                        mediaFiles.AddRange(relationship.MediaFiles);

                        foreach (var fact in relationship.Facts) {
                            mediaFiles.AddRange(fact.MediaFiles);

                            foreach (var source in fact.Sources) {
                                mediaFiles.AddRange(source.MediaFiles);
                            }
                        }
                    }
                }

                return mediaFiles.ConvertAll<IMedia>(dbMedia => _managersProvider.MediaManager.Get((MediaID)dbMedia.ID));
            }
        }

		/// <summary>
		/// Tests media against a master source, with the same None and Any handling as the person
		/// filter.
		/// </summary>
		class MediaMasterSourceFilter : IFilter<IMedia>
		{

            IManagersProvider _managersProvider;

			internal SourceID _sourceId;
			internal IMasterSource _ms;
			internal bool _deep;

			internal MediaMasterSourceFilter(IManagersProvider managersProvider, SourceID sourceId, bool deep) {
                _managersProvider = managersProvider;

				_sourceId = sourceId;
				_deep = deep;

				// The master source is fetched at construction, even for the None and Any values.
				_ms = _managersProvider.SourceManager.Get(_sourceId);
			}

			public bool Match(IMedia m) {

				// With None, a medium matches only if neither query returns a non-null result,
				// that is, it is attached neither to a master source nor through an associated
				// source.
				if (_sourceId == SourceID.None) {

					if (_managersProvider.NextDB.DbMasterSourceManager.GetObjectIDsWhichContainsMedia((int)m.ID) != null) {
						return false;
					}

					if (_managersProvider.NextDB.DbMasterSourceManager.GetAssociatedSourceObjectIDsWhichContainsMedia((int)m.ID) != null) {
						return false;
					}

					return true;
				}
				
				// With Any, a non-null result from either query is a match, and the direct query
				// is tried first.
				if (_sourceId == SourceID.Any) {
					var result = _managersProvider.NextDB.DbMasterSourceManager.GetObjectIDsWhichContainsMedia((int)m.ID);
					if (result != null) {
						return true;
					}

					result = _managersProvider.NextDB.DbMasterSourceManager.GetAssociatedSourceObjectIDsWhichContainsMedia((int)m.ID);
					return result != null;
				}

				// For a specific master source, membership is tested against its media collection,
				// taken deep or shallow as _deep says.
				var container = _ms as IMediaContainer;
				return container.Media.GetAll(_deep).Contains(m);
			}

			public IList<IMedia> GetAll() {

				if (_sourceId == SourceID.None) {
					return new List<FTM.Data.DB.IDbMediaFile/*!*/>(_managersProvider.NextDB.DbMediaFileManager.MediaNotLinkedToAnySource).
                                    ConvertAll<IMedia>(dbMedia => _managersProvider.MediaManager.Get((MediaID)dbMedia.ID));
				}

				if (_sourceId == SourceID.Any) {
                    return new List<FTM.Data.DB.IDbMediaFile/*!*/>(_managersProvider.NextDB.DbMediaFileManager.MediaLinkedToAnySource).
                                    ConvertAll<IMedia>(dbMedia => _managersProvider.MediaManager.Get((MediaID)dbMedia.ID));
				}

				// Starts with the master source's own media. With deep set, media of each
				// associated source are appended, and duplicates are kept.
				var dbMasterSource = _managersProvider.NextDB.DbMasterSourceManager.Get((int)_ms.ID);
				var mediaFiles = new List<FTM.Data.DB.IDbMediaFile>(dbMasterSource.MediaFiles);

				if (_deep) {
					foreach (var source in dbMasterSource.AssociatedSources) {
						mediaFiles.AddRange(source.MediaFiles);
					}
				}

                return mediaFiles.ConvertAll<IMedia>(dbMedia => _managersProvider.MediaManager.Get((MediaID)dbMedia.ID));
			}
		}

		partial class MyNoteManager : NoteManager
		{
			IDbNoteManager _noteManager;
			IManagersProvider _managersProvider;

			/// <summary>
			/// Subscribes to the database's NoteSaved event. Dispose(true) removes the handler, so
			/// the database manager stops calling into a disposed manager.
			/// </summary>
			public MyNoteManager(IManagersProvider managersProvider)
				: base(new DictionaryCache<INote>())
			{
				_noteManager = managersProvider.NextDB.DbNoteManager;

				_managersProvider = managersProvider;

				_noteManager.NoteSaved += DB_NoteSaved;
			}

			protected override void Dispose(bool disposing) {

				if (disposing) {
					_noteManager.NoteSaved -= DB_NoteSaved;
				}

				base.Dispose(disposing);
			}

			/// <summary>
			/// Exposes the database note manager that the handler listens to.
			/// </summary>
			public IDbNoteManager DbManager {
				get {
					return _noteManager;
				}
			}

			/// <summary>
			/// Only deletions are handled: NewValues being null marks one. The cached note for that
			/// id is removed and disposed if it is IDisposable. Saves that carry new values leave
			/// the cache as it is.
			/// </summary>
			void DB_NoteSaved(object sender, FTM.Data.DB.DataEventArgs e) {

				//delete
				if (e.NewValues == null) {
					// Without a cache there is no key, so nothing is removed.
					var key = Cache == null ? null : GetCacheKey((NoteID)e.Data.ID);
					if (key != null) {
						var d = Cache.Remove(key) as IDisposable;
						if (d != null) {
							d.Dispose();
						}
					}
				}
			}
		}
    }
}
