/*
 * Backs notes and citations with database records and supplies filters that select people,
 * repositories or citations by their media and source links. The note manager loads a note by
 * finding the object its record is linked to and reading the note from that owner's Notes. The
 * citation manager wraps source records in FtmSourceCitation objects held in a dictionary cache,
 * and refreshes or evicts cached entries when the database raises CitationSaved. Each filter
 * offers Match to test one item and GetAll to build the full matching set, mostly by querying
 * NextDB managers and turning database persons into IPerson through PersonManager.
 */
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Managers;
using FTM.Data.NextDB.Sort;
using FTM.Data.Sort;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FTM.Data
{
	public sealed partial class DataManager : IDataService, IDisposable, IMediaContainer, IGeneralCitationContainer, ITaskContainer, IKinshipManager, IManagersProvider, IFactContainer
	{
		private partial class MyNoteManager : NoteManager
		{
			/// <summary>
			/// Resolves the note through its owner: the type of the linked data object picks the
			/// manager that loads the owner, then the note is read from the owner's Notes by the
			/// note's ID. The master-source test runs before the plain source test, so a record
			/// matching both goes to SourceManager. An unlisted owner type or an owner that isn't
			/// found gives null.
			/// </summary>
			protected override INote InnerInflate(NoteID id, object dbObj)
			{
				INote result = null;
				IDbNote dbNote = dbObj as IDbNote;
				IDbLinkObject linkObject = (IDbLinkObject)dbNote;
				IDbDataObject linkedObject = linkObject.LinkedDataObject;
				object obj = null;
				if (linkedObject is IDbPerson)
				{
					obj = _managersProvider.PersonManager.Get(linkedObject.ID);
				}
				else if (linkedObject is IDbRelationship)
				{
					obj = _managersProvider.RelationshipManager.Get((RelationshipID)linkedObject.ID);
				}
				else if (linkedObject is IDbFact)
				{
					obj = _managersProvider.FactManager.Get((FactID)linkedObject.ID);
				}
				else if (linkedObject is IDbTask)
				{
					obj = _managersProvider.TaskManager.Get((TaskID)linkedObject.ID);
				}
				else if (linkedObject is IDbMediaFile)
				{
					obj = _managersProvider.MediaManager.Get((MediaID)linkedObject.ID);
				}
				else if (linkedObject is IDbMasterSource)
				{
					obj = _managersProvider.SourceManager.Get((SourceID)linkedObject.ID);
				}
				else if (linkedObject is IDbSource)
				{
					obj = _managersProvider.CitationManager.Get((SourceID)linkedObject.ID);
				}
				if (obj != null)
				{
					// The owner must implement INoteContainer, or this cast throws.
					result = ((INoteContainer)obj).Notes.Get((NoteID)dbNote.ID);
				}
				return result;
			}

			/// <summary>
			/// In read-only mode this quietly returns null; otherwise direct creation always
			/// throws, because notes are created only through the object that owns them.
			/// </summary>
			protected override INote InnerCreate(NoteData data)
			{
				if (_managersProvider.CheckReadOnly())
				{
					return null;
				}
				throw new InvalidOperationException("Must create a note from the owning object");
			}

			/// <summary>
			/// Same rule as creation: null when read-only, otherwise an exception, since a note is
			/// removed through its owner.
			/// </summary>
			protected override NoteData InnerDelete(INote item)
			{
				if (_managersProvider.CheckReadOnly())
				{
					return null;
				}
				throw new InvalidOperationException("Must delete a note from the owning object");
			}

			protected override IList<INote> InnerGetAll()
			{
				return new List<IDbNote>(_noteManager.GetAll()).ConvertAll((IDbNote dbNote) => Inflate(dbNote.ID, dbNote));
			}

			protected override INote InnerGet(NoteID id)
			{
				IDbNote dbNote = _noteManager.Get(id);
				if (dbNote != null)
				{
					return Inflate(dbNote.ID, dbNote);
				}
				return null;
			}

            /// <summary>
            /// The count comes straight from the database manager, so no notes are inflated to get
            /// it.
            /// </summary>
            public override int Count => DbManager.ObjectsCount;
        }

        /// <summary>
        /// Matches people linked to one media item; the deep flag chooses between the record's full
        /// set of associated people and its directly associated people. GetAll is not supported, so
        /// this filter works only through Match.
        /// </summary>
        internal class PersonMediaFilter : IFilter<IPerson>
		{
			private IManagersProvider _managersProvider;

			internal IMedia _media;

			internal bool _deep;

			internal PersonMediaFilter(IManagersProvider managersProvider, IMedia media, bool deep)
			{
				_managersProvider = managersProvider;
				_media = media;
				_deep = deep;
			}

			public bool Match(IPerson p)
            {
                // The whole associated list is rebuilt on every call, so each match costs a full
                // query of the media's links.
                return GetAllAssosiatedPersons().Contains(p);
            }

			private IList<IPerson> GetAllAssosiatedPersons()
			{
				// A null media gives an empty list, so nobody matches; a media object that isn't
				// an FtmMedia makes the cast throw.
				List<IDbPerson> list = (_media != null) ? (_deep ? new List<IDbPerson>(_managersProvider.NextDB.DbMediaLinkManager.GetAllAssociatedPeople(((FtmMedia)_media).Record)) : new List<IDbPerson>(_managersProvider.NextDB.DbMediaLinkManager.GetAssociatedPeople(((FtmMedia)_media).Record))) : new List<IDbPerson>();
				return list.ConvertAll((IDbPerson dbPerson) => _managersProvider.PersonManager.Get(dbPerson.ID));
			}

            public IList<IPerson> GetAll()
            {
                throw new NotSupportedException();
            }
        }

		/// <summary>
		/// Matches people with at least one media item, passing the deep flag on to the person's
		/// media lookup.
		/// </summary>
		internal class PersonAnyMediaFilter : IFilter<IPerson>
		{
			private IManagersProvider _managersProvider;

			private bool _deep;

			internal PersonAnyMediaFilter(IManagersProvider managersProvider, bool deep)
			{
				_managersProvider = managersProvider;
				_deep = deep;
			}

			public bool Match(IPerson p)
			{
				return ((IMediaContainer)p).Media.GetAll(_deep).Count > 0;
			}

			public IList<IPerson> GetAll()
			{
				List<IDbPerson> list = new List<IDbPerson>();
				// Deep mode uses the database's precomputed list of people with media; otherwise
				// every person is scanned and kept only if their own MediaFiles list is non-empty.
				if (_deep)
				{
					list = new List<IDbPerson>(_managersProvider.NextDB.DbPersonManager.AllPeopleWithMedia);
				}
				else
				{
					list = new List<IDbPerson>();
					foreach (IDbPerson item in _managersProvider.NextDB.DbPersonManager.GetAll())
					{
						if (item.MediaFiles.Count > 0)
						{
							list.Add(item);
						}
					}
				}
				return list.ConvertAll((IDbPerson dbPerson) => _managersProvider.PersonManager.Get(dbPerson.ID));
			}
		}

		/// <summary>
		/// The source ID works in three modes: SourceID.None matches people without citations,
		/// SourceID.Any matches people with any citation, and any other ID matches people whose
		/// citations include that ID.
		/// </summary>
		private class PersonCitationFilter : IFilter<IPerson>
		{
			private IManagersProvider _managersProvider;

			private SourceID _id;

			public PersonCitationFilter(IManagersProvider managersProvider, SourceID id)
			{
				_managersProvider = managersProvider;
				_id = id;
			}

			public bool Match(IPerson p)
			{
				if (_id == SourceID.None)
				{
					return ((ICitationContainer)(p)).Citations.Count == 0;
				}
				if (_id == SourceID.Any)
				{
					return ((ICitationContainer)(p)).Citations.Count > 0;
				}
				return ((IEnumerable<ICitation>)((ICitationContainer)(p)).Citations.GetAll()).Select((ICitation cit) => cit.ID).Contains(_id);
			}

			public IList<IPerson> GetAll()
			{
				if (_id == SourceID.None)
				{
					// The None case has no precomputed list, so it tests every person with
					// FindAll, while Any below reads the database's list of people with sources.
					return _managersProvider.PersonManager.FindAll((IPerson p) => ((ICitationContainer)p).Citations.Count == 0);
				}
				if (_id == SourceID.Any)
				{
					List<IDbPerson> list = new List<IDbPerson>(_managersProvider.NextDB.DbPersonManager.AllPeopleWithSources);
					return list.ConvertAll((IDbPerson dbPerson) => _managersProvider.PersonManager.Get(dbPerson.ID));
				}
				// A specific ID loads the citation record and asks the person manager for the
				// people associated with it.
				List<IDbPerson> list2 = new List<IDbPerson>(_managersProvider.NextDB.DbPersonManager.GetAllAssociatedPeople(_managersProvider.NextDB.DbCitationManager.Get(_id)));
				return list2.ConvertAll((IDbPerson dbPerson) => _managersProvider.PersonManager.Get(dbPerson.ID));
			}
		}

		/// <summary>
		/// The citation is looked up once, in the constructor, from the given ID. GetAll returns at
		/// most one repository: the one on the citation's master source, if both exist.
		/// </summary>
		private class RepositoryCitationFilter : IFilter<IRepository>
		{
			private DataManager _managersProvider;

			private ICitation _citation;

			internal RepositoryCitationFilter(DataManager manager, SourceID id)
			{
				_managersProvider = manager;
				_citation = _managersProvider.Citations.Get(id);
			}

			/// <summary>
			/// Walks every master source and returns true on the first one that belongs to
			/// repository r and whose associated sources contain this citation's record; all master
			/// sources are loaded on every call.
			/// </summary>
			public bool Match(IRepository r)
			{
				IList<IDbMasterSource> all = _managersProvider.NextDB.DbMasterSourceManager.GetAll();
				IDbSource dbSource = _managersProvider.NextDB.DbCitationManager.Get(_citation.ID);
				foreach (IDbMasterSource item in all)
				{
					if (item.RepositoryID == r.ID && _managersProvider.NextDB.DbCitationManager.GetAssociatedSources(item).Contains(dbSource))
					{
						return true;
					}
				}
				return false;
			}

			public IList<IRepository> GetAll()
			{
				List<IRepository> list = new List<IRepository>();
				if (_citation.Master != null && _citation.Master.Repository != null)
				{
					list.Add(_citation.Master.Repository);
				}
				return list;
			}
		}

		private class MyCitationManager : GeneralCitationManager, ISortedCitation
		{
			private IManagersProvider _managersProvider;

			private FTM.Data.NextDB.Managers.IDbCitationManager _dbCitationManager;

			private IDbCitationLinkManager _dbCitationLinkManager;

			public FTM.Data.NextDB.Managers.IDbCitationManager DbManager => _dbCitationManager;

			public IDbCitationLinkManager DbLinkManager => _dbCitationLinkManager;

			/// <summary>
			/// The handler is registered through the weak event helper and removed again in
			/// Dispose.
			/// </summary>
			public MyCitationManager(IManagersProvider managersProvider)
				: base((MyCache<ICitation>)new DictionaryCache<ICitation>())
			{
				_managersProvider = managersProvider;
				_dbCitationManager = managersProvider.NextDB.DbCitationManager;
				_dbCitationLinkManager = managersProvider.NextDB.DbCitationLinkManager;
				Initialize();
				WeakEventManagerHelper.AddHandler<IDbCitationManager, DataEventArgs>(_dbCitationManager, "CitationSaved", DB_CitationSaved);
			}

			/// <summary>
			/// A save event with NewValues refreshes the cached citation's record; a null NewValues
			/// is treated as a removal, and the cached entry is removed and disposed.
			/// </summary>
			private void DB_CitationSaved(object sender, DataEventArgs e)
			{
				FtmSourceCitation ftmSourceCitation = Get(e.Data.ID) as FtmSourceCitation;
				if (ftmSourceCitation != null)
				{
					// The tree file reads a new record per Get, so a citation saved through a fact's
					// link saves another copy of the row: the cached citation takes the saved record.
					if (e.NewValues != null && !ReferenceEquals(ftmSourceCitation.Record, e.Data))
						ftmSourceCitation.Record = (IDbSource)e.Data;
					ftmSourceCitation.OnRecordSaved(e);
				}
				if (e.NewValues == null)
				{
					// A cache key is only computed when a cache exists, so eviction is skipped
					// without one.
					string cacheKey = (base.Cache != null) ? GetCacheKey(e.Data.ID) : null;
					if (cacheKey != null)
					{
						(base.Cache.Remove(cacheKey) as IDisposable)?.Dispose();
					}
				}
			}

			protected override void Dispose(bool disposing)
			{
				if (disposing)
				{
					WeakEventManagerHelper.RemoveHandler<IDbCitationManager, DataEventArgs>(_dbCitationManager, "CitationSaved", DB_CitationSaved);
				}
				base.Dispose(disposing);
			}

			private void Initialize()
			{
			}

			/// <summary>
			/// Read-only mode and empty citation data both return null without creating a record;
			/// otherwise a new source record is filled from the data and inflated.
			/// </summary>
			protected override ICitation InnerCreate(CitationData data)
			{
				if (_managersProvider.CheckReadOnly())
				{
					return null;
				}
				if (!FtmSourceCitation.IsEmpty(data))
				{
					IDbSource dbSource = _dbCitationManager.CreateSource();
					_managersProvider.NextDB.DbCitationManager.InitializeDbSourceWithCitationData(dbSource, data);
					if (dbSource == null)
					{
						return null;
					}
					return Inflate(dbSource.ID, dbSource);
				}
				return null;
			}

			/// <summary>
			/// The record's values are copied into a CitationData before it is removed, and that
			/// copy is returned. The counts are lowered by one and by the number of linked media: a
			/// record with 3 linked media gets UpdateCounts(-1, -3), and a record that isn't an
			/// IDbMediaCounter uses 0.
			/// </summary>
			protected override CitationData InnerDelete(ICitation item)
			{
				if (_managersProvider.CheckReadOnly())
				{
					return null;
				}
				IDbSource record = ((FtmSourceCitation)item).Record;
				int num = (record as IDbMediaCounter)?.MediaLinkedCount ?? 0;
				CitationData data = new CitationData();
				FTM.Data.NextDB.Managers.DbCitationManager.InitializeCitationDataWithDbSource(data, record);
				record.UpdateCounts(-1, -num);
				_managersProvider.NextDB.DbCitationManager.RemoveObject(record);
				return data;
			}

			protected override IList<ICitation> InnerGetAll()
			{
				return new List<IDbSource>(_managersProvider.NextDB.DbCitationManager.GetAll()).ConvertAll((IDbSource dbSource) => Inflate(dbSource.ID, dbSource));
			}

			protected override ICitation InnerGet(SourceID id)
			{
				ICitation result = null;
				IDbSource dbSource = _managersProvider.NextDB.DbCitationManager.Get(id);
				if (dbSource != null)
				{
					result = Inflate(dbSource.ID, dbSource);
				}
				return result;
			}

			/// <summary>
			/// Each call builds a new FtmSourceCitation over the given record.
			/// </summary>
			protected override ICitation InnerInflate(SourceID id, object dbObj)
			{
				return new FtmSourceCitation(_managersProvider, dbObj as IDbSource);
			}

			/// <summary>
			/// Maps a source link to the citation as seen through the fact it is attached to. An
			/// AssociatedFactID of 0 means no fact and gives null, as does a fact that can't be
			/// loaded.
			/// </summary>
			private ICitation _Inflate(IDbSourceLink dbSourceLink)
			{
				ICitation result = null;
				int num = dbSourceLink.AssociatedFactID;
				if (num == 0)
				{
					return result;
				}
				IFact fact = _managersProvider.FactManager.Get((FactID)num);
				if (fact != null)
				{
					result = ((ICitationContainer)(fact)).Citations.Get((SourceID)dbSourceLink.SourceID);
				}
				return result;
			}

			/// <summary>
			/// When the predicate is a method bound to an IFilter&lt;ICitation&gt; instance, such
			/// as a filter's Match, that filter's GetAll supplies the result instead of testing
			/// every citation.
			/// </summary>
			protected override IList<ICitation> InnerFindAll(Predicate<ICitation> match)
			{
				if (match.Target is IFilter<ICitation>)
				{
					return (match.Target as IFilter<ICitation>).GetAll();
				}
				return base.InnerFindAll(match);
			}

			public override IEnumerable<ICitation> GetAssociatedCitations()
			{
				return _dbCitationManager.EnumerateAllObjects().ToList().ConvertAll((IDbSource dbs) => Inflate(dbs.ID, dbs));
			}

			public override IEnumerable<ICitation> GetUnlinkedCitations(SourceListFilterType filterType)
			{
				return _dbCitationManager.GetUnlinkedSources(filterType).ToList().ConvertAll((IDbSource dbs) => Inflate(dbs.ID, dbs));
			}

			public override IList<ICitation> GetReferences(ICitation citation)
			{
				// Links without a fact, or whose fact or citation can't be found, inflate to null
				// and are dropped.
				IList<ICitation> referenceCitations = ((FtmSourceCitation)citation).Record.SourceLinks.ToList().ConvertAll(_Inflate).Where(delegate(ICitation c)
				{
					return c != null;
				})
					.ToList();

				return referenceCitations;
			}

			public Task<IFtmCitationTextSortedList> CreatePreparedCitationSortedList(IDictionary<int, string> preparedData)
			{
				// The continuation runs only if the database task completes successfully;
				// otherwise the returned task ends as canceled.
				Task<IFtmCitationTextSortedList> task = _dbCitationManager.CreatePrepareCitationSortedList(preparedData).IgnoreExceptions().ContinueWith(delegate(Task<IDbCitationsTextSortedList> t)
				{
					return (IFtmCitationTextSortedList)(object)new FtmCitationTextSortedList(t.Result);
				}, TaskContinuationOptions.OnlyOnRanToCompletion);

                return task;
			}

			public override ICitation FindCitation(ICitation testCitation)
			{
                // The PID is passed only when it is valid; the master source contributes its text,
                // PID and ID when present.
                var id = _dbCitationManager.FindCitation(testCitation.PID.IsValid ? testCitation.PID.ToString() : null, testCitation.CitationText, testCitation.Location, testCitation.Url, testCitation.Master?.ToString(),
						testCitation.Master?.PID.ToString(), (int?)testCitation.Master?.ID, FtmMasterSource.DefaultFormatter);
				// A result of zero or less means no match and gives null.
				return id <= 0 ? null : Get((SourceID)id);
			}

			/// <summary>
			/// The count is the database source count, so no citations are inflated to get it.
			/// </summary>
			public override int Count => _managersProvider.NextDB.DbCitationManager.SourceCount;
        }

		/// <summary>
		/// Match walks each master source of the repository and each source under it, comparing IDs
		/// with the citation. GetAll reads the repository's own Citations collection instead.
		/// </summary>
		private class CitationRepositoryFilter : IFilter<ICitation>
		{
			private IManagersProvider _managersProvider;

			private RepositoryID _id;

			public CitationRepositoryFilter(IManagersProvider managersProvider, RepositoryID id)
			{
				_managersProvider = managersProvider;
				_id = id;
			}

			public bool Match(ICitation c)
			{
				foreach (IDbMasterSource associatedMasterSource in _managersProvider.NextDB.DbRepositoryManager.Get(_id).AssociatedMasterSources)
				{
					foreach (IDbSource associatedSource in associatedMasterSource.AssociatedSources)
					{
						if (((IDbDataObject)(associatedSource)).ID == ((IIdentifiable<SourceID>)c).ID)
						{
							return true;
						}
					}
				}
				return false;
			}

			public IList<ICitation> GetAll()
			{
				return ((ICitationContainer)_managersProvider.RepositoryManager.Get(_id)).Citations.GetAll();
			}
		}
	}
}
