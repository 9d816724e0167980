/*
 * Provides the fact, publication, master-source and media managers that put the NextDB records,
 * reached through an IManagersProvider, behind the shared manager types. Each manager reads
 * records from the matching NextDB manager and inflates them into Ftm wrapper objects. Before
 * creating or deleting, each checks the provider's read-only state. Save events from the DB
 * managers reach handlers that let live wrappers refresh and drop the cache entries of removed
 * records. For facts, the same events keep a reference-counted table of descriptions current,
 * while two filters pick master sources linked to a citation or a media file.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using TaldaTor.Shared;
using FTM.Data.DB;
using Fact = TaldaTor.Shared.Interfaces.IFact;
using IndexValidity = TaldaTor.Shared.Interfaces.IndexValidity;
using TaldaTor.Shared.Data;
using System.Linq.Expressions;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.Data.Sort;
using CoupleData = TaldaTor.Shared.Interfaces.CoupleData;
using FTM.Data.NextDB.Sort;
using static TaldaTor.Shared.Logger;
using FTM.Data.NextDB.Managers;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Objects;
using System.Threading.Tasks;
using FTM.Data.DB;
using TaldaTor.Shared;
using System.Windows.Forms;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using FTM.Data.NextDB.Managers;
using FTM.Data.NextDB.Objects;
using System.Threading.Tasks;

namespace FTM.Data
{
	public sealed partial class DataManager : IDataService, IDisposable, IMediaContainer, IGeneralCitationContainer, ITaskContainer, IKinshipManager, IManagersProvider, IFactContainer
	{
		private partial class MyFactManager : FtmFactManager
		{
			/// <summary>
			/// Fact type numbers whose descriptions are kept out of the description table; the same
			/// array goes to the DB query in GetDescriptions and is checked by IncludeDescription
			/// on every save, so the first load and the later incremental updates agree.
			/// </summary>
			private static readonly int[] _factsToExcludeFromDescriptions = new[] { 1, 48, 46, 53, 64, 82, 85, 59, 50, 54, 65, 51 };

			/// <summary>
			/// Installs the delegates the base FtmFactManager calls. Create, delete, attach, detach
			/// and set-preferred return null (false for set-preferred) when CheckReadOnly returns
			/// true, and throw otherwise, since facts are created and removed through their owning
			/// object; get-preferred always throws.
			/// </summary>
			private void Initialize()
			{
				_Create = _data => {
					if(ManagersProvider.CheckReadOnly())
						return null;

					throw new InvalidOperationException("Must create a fact from the owning object");
				};

				_Delete = item => {
					if(ManagersProvider.CheckReadOnly())
						return null;
					throw new InvalidOperationException("Must delete a fact from the owning object");
				};

				// Every DB fact goes through _Inflate, so facts linked to a person or relationship
				// come back as the owner's own fact objects.
				_List = () => new List<IDbFact>(DbManager.GetAll()).ConvertAll<Fact>(
						dbFact => _Inflate(dbFact));

				// A missing record yields null rather than an exception.
				_Get = id => {
					IDbFact dbRecord = DbManager.Get((int)id);
					return dbRecord != null ? _Inflate(dbRecord) : null;
				};

				_Attach = item => {
					if(ManagersProvider.CheckReadOnly())
						return null;

					throw new InvalidOperationException("Cannot attach a fact to the data manager");
				};

				_Detach = item => {
					if(ManagersProvider.CheckReadOnly())
						return null;

					throw new InvalidOperationException("Cannot detach a fact from the data manager");
				};

				_GetPreferred = type => {
					throw new InvalidOperationException();
				};

				_SetPreferred = (type, item) => {
					if(ManagersProvider.CheckReadOnly())
						return false;

					throw new InvalidOperationException();
				};

				// The count comes straight from the DB manager without inflating any facts.
				_GetCount = () => DbManager.ObjectsCount;
			}

			/// <summary>
			/// Same inflation path as the list delegate, but the DB query restricts it to one fact
			/// type.
			/// </summary>
			public override IList<Fact> FindAll(FactTypeID factTypeID)
			{
				return new List<IDbFact>(DbManager.GetAllFactsOfType((int)factTypeID)).ConvertAll<Fact>(
						dbFact => _Inflate(dbFact));
			}

			/// <summary>
			/// Lowers a description's reference count and removes the key at zero, so
			/// GetDescriptions lists only descriptions still in use; it does nothing before
			/// GetDescriptions has loaded the table, for null or empty text, or for an unknown key.
			/// </summary>
			void DecrementDescriptionCount(string desc)
			{
				lock(_syncObj)
				{
					if(_descriptions != null && !string.IsNullOrEmpty(desc) && _descriptions.ContainsKey(desc))
					{
						if(--_descriptions[desc] == 0)
							_descriptions.Remove(desc);
					}
				}
			}

			/// <summary>
			/// A new description starts at a count of one. If the table is not loaded yet, nothing
			/// is recorded; the later lazy load reads the current state from the DB instead.
			/// </summary>
			void IncrementDescriptionCount(string desc)
			{
				lock(_syncObj)
				{
					if(_descriptions != null && !string.IsNullOrEmpty(desc))
					{
						if(_descriptions.ContainsKey(desc))
							++_descriptions[desc];
						else
							_descriptions.Add(desc, 1);
					}
				}
			}

			/// <summary>
			/// Runs on each fact save: the live FtmFact refreshes first, then, if column 8 changed,
			/// the old value is counted down and the new value counted up, each only when that
			/// side's type in column 3 is not excluded. Example: "Farmer" (count 2) changing to
			/// "Miner" (absent) leaves Farmer at 1 and adds Miner at 1. A side with null values is
			/// skipped.
			/// </summary>
			void DB_FactSaved(object sender, DataEventArgs e)
			{
				(Get((FactID)e.Data.ID) as FtmFact)?.OnRecordSaved(e);

				if(e.OldValues != null && ((DbRecord)e.Data).IsColumnChanging(8, e.OldValues, e.NewValues))
				{
					if(IncludeDescription((int)e.OldValues[3]))
					{
						// A null value becomes empty, which the count helpers ignore.
						string desc = (string)e.OldValues[8] ?? string.Empty;
						DecrementDescriptionCount(desc);
					}
				}

				if(e.NewValues != null && ((DbRecord)e.Data).IsColumnChanging(8, e.OldValues, e.NewValues))
				{
					if(IncludeDescription((int)e.NewValues[3]))
					{
						string desc = (string)e.NewValues[8] ?? string.Empty;
						IncrementDescriptionCount(desc);
					}
				}
			}

			/// <summary>
			/// Builds a standalone fact first. For the person or relationship link tables, it swaps
			/// in the instance held by the owner's Facts collection, so callers share the owner's
			/// object; if the owner is not found, the standalone fact is kept. Records of other
			/// tables are inflated and stored in FactCache under "Fact:" plus the ID.
			/// </summary>
			Fact _Inflate(IDbFact dbObj)
			{
				if(dbObj == null)
					return null;

				Fact result = null;

				result = FtmFactInflator.InflateDbFact(ManagersProvider, dbObj, null);

				if(dbObj.TableId == NextDbPersonMetaData.Table.LinkTableID)
				{
					var person = ManagersProvider.PersonManager.Get(dbObj.LinkId);
					if(person != null)
						result = person.Facts.Get((FactID)dbObj.ID);
				}
				else if(dbObj.TableId == NextDbRelationshipMetaData.Table.LinkTableID)
				{
					var relationship = ManagersProvider.RelationshipManager.Get((RelationshipID)dbObj.LinkId);
					if(relationship != null)
						result = relationship.Facts.Get((FactID)dbObj.ID);
				}
				else
				{
					result = FtmFactInflator.InflateDbFact(ManagersProvider, dbObj, null);
					FactCache.Add("Fact:" + dbObj.ID, result);
				}

				return result;
			}

			/// <summary>
			/// True unless the type is in the exclusion array.
			/// </summary>
			private static bool IncludeDescription(int type)
			{
				return !_factsToExcludeFromDescriptions.Contains(type);
			}

			/// <summary>
			/// On first use, loads the description counts from the DB under the lock. If the load
			/// throws, the field is reset to null before the exception is rethrown, so the next
			/// call tries again rather than using a partial table.
			/// </summary>
			public override IList<string> GetDescriptions()
			{
				lock(_syncObj)
				{
					if(_descriptions == null)
					{
						try
						{
							_descriptions = ManagersProvider.NextDB.DbFactManager.GetFactDescriptions(_factsToExcludeFromDescriptions);
						}
						catch
						{
							_descriptions = null;
							throw;
						}
					}
					// A copy of the keys is returned, so callers can enumerate it while saves change
					// the counts. The copy is made under the lock the saves take.
					return new List<string>(_descriptions.Keys);
				}
			}
		}
		/// <summary>
		/// Passes no cache to the base and reads every publication through the provider's
		/// DbPublicationManager.
		/// </summary>
		private class MyPublicationManager : PublicationManager
		{
			private IManagersProvider _managersProvider;
			private IDbPublicationManager _dbPublicationManager;

			public MyPublicationManager(IManagersProvider managersProvider)
				: base((MyCache<IPublication>)null)
			{
				_managersProvider = managersProvider;
				_dbPublicationManager = managersProvider.NextDB.DbPublicationManager;
			}

			public IDbPublicationManager DbManager { get { return _dbPublicationManager; } }

			/// <summary>
			/// When the DB manager does not implement IPublicationInfoManager, this returns an
			/// empty list, and GetInfo returns null.
			/// </summary>
			public override IList<IPublicationInfo> GetAllInfo()
			{
				IPublicationInfoManager db = DbManager as IPublicationInfoManager;
				if(db==null)
					return new List<IPublicationInfo>();
				return db.EnumeratePublicationInfo().ToList();
			}

			public override IPublicationInfo GetInfo(PublicationID id)
			{
				IPublicationInfoManager db = DbManager as IPublicationInfoManager;
				if(db == null)
					return null;
				return db.GetPublicationInfo(id);
			}

			/// <summary>
			/// Creates an empty DB record, fills it from the data, then wraps it through Inflate.
			/// </summary>
			protected override IPublication InnerCreate(PublicationData data)
			{
				if(_managersProvider.CheckReadOnly())
					return null;

				IDbPublication dbPublication = _managersProvider.NextDB.DbPublicationManager.CreatePublication();
				_managersProvider.NextDB.DbPublicationManager.InitializeDbPublicationWithPublicationData(dbPublication,data);

				return Inflate((PublicationID)dbPublication.ID, dbPublication);
			}

			/// <summary>
			/// Copies the record into a PublicationData before removing it, so the returned data
			/// still describes the deleted publication; in read-only mode nothing is removed and
			/// null is returned.
			/// </summary>
			protected override PublicationData InnerDelete(IPublication item)
			{
				if(_managersProvider.CheckReadOnly())
					return null;

				var id = item.ID;
				IDbPublication dbPublication = ((FtmPublication)item).Record;
				PublicationData data = new PublicationData();
				DbPublicationManager.InitializePublicationDataWithDbPublication(data,dbPublication);
				_managersProvider.NextDB.DbPublicationManager.RemoveObject(dbPublication);

				return data;
			}

			protected override IList<IPublication> InnerGetAll()
			{
				return new List<IDbPublication>(_managersProvider.NextDB.DbPublicationManager.GetAll()).ConvertAll<IPublication>(dbPublication => Inflate((PublicationID)dbPublication.ID, dbPublication));
			}

			protected override IPublication InnerGet(PublicationID id)
			{
				IDbPublication dbPublication = _managersProvider.NextDB.DbPublicationManager.Get((int)id);
				return dbPublication != null ? Inflate((PublicationID)dbPublication.ID, dbPublication) : null;
			}

			public override bool IsReadOnly
			{
				get
				{
					return _managersProvider.IsReadOnly;
				}
			}

			protected override IPublication InnerInflate(PublicationID id, object dbObj)
			{
				return new FtmPublication(_managersProvider, dbObj as IDbPublication);
			}

			public override int Count
			{
				get
				{
					return DbManager.ObjectsCount;
				}
			}
		}
		/// <summary>
		/// Looks up the citation once, in the constructor; GetAll yields at most one master source,
		/// the citation's Master, or an empty list when it has none.
		/// </summary>
		private class MasterSourceCitationFilter: IFilter<IMasterSource>
		{
			IManagersProvider _managersProvider;
			ICitation _citation;

			internal MasterSourceCitationFilter(IManagersProvider managersProvider, SourceID citationID)
			{
				_managersProvider = managersProvider;
				_citation = _managersProvider.CitationManager.Get(citationID);
			}

			/// <summary>
			/// Fetches both DB records on every call and matches when the citation's record is
			/// among the sources associated with the master source.
			/// </summary>
			public bool Match(IMasterSource ms)
			{
				IDbSource dbSource = _managersProvider.NextDB.DbCitationManager.Get((int)_citation.ID);
				IDbMasterSource dbMasterSource = _managersProvider.NextDB.DbMasterSourceManager.Get((int)ms.ID);
				return _managersProvider.NextDB.DbCitationManager.GetAssociatedSources(dbMasterSource).Contains(dbSource);
			}

			public IList<IMasterSource> GetAll()
			{
				var result = new List<IMasterSource>();
				if(_citation.Master != null)
					result.Add(_citation.Master);
				return result;
			}
		}
		/// <summary>
		/// A shallow filter matches master sources that hold the media file directly; a deep one
		/// also looks through each associated citation's media.
		/// </summary>
		private class MasterSourceMediaFilter : IFilter<IMasterSource>
		{
			IManagersProvider _managersProvider;
			IDbMediaFile _dbMedia;
			bool _deep;

			internal MasterSourceMediaFilter(IManagersProvider managersProvider, MediaID id, bool deep)
			{
				_managersProvider = managersProvider;
				_dbMedia = _managersProvider.NextDB.DbMediaFileManager.Get((int)id);
				_deep = deep;
			}

			public bool Match(IMasterSource ms)
			{
				IDbMasterSource dbMasterSource = _managersProvider.NextDB.DbMasterSourceManager.Get((int)ms.ID);

				if(dbMasterSource.MediaFiles.Contains(_dbMedia))
					return true;

				if(_deep)
				{
					foreach(var dbSource in _managersProvider.NextDB.DbCitationManager.GetAssociatedSources(dbMasterSource))
					{
						if(dbSource.MediaFiles.Contains(_dbMedia))
							return true;
					}
				}

				return false;
			}

			/// <summary>
			/// First scans every master source for a direct link, then, when deep, adds the master
			/// sources of the media's associated sources, skipping nulls and duplicates. Example:
			/// the file linked directly to A and through citations to A and B gives [A, B].
			/// </summary>
			public IList<IMasterSource> GetAll()
			{
				var result = new List<IDbMasterSource>();

				foreach(var dbMasterSource in _managersProvider.NextDB.DbMasterSourceManager.GetAll())
				{
					if(dbMasterSource.MediaFiles.Contains(_dbMedia))
						result.Add(dbMasterSource);
				}

				if(_deep)
				{
					foreach(var dbSource in _dbMedia.AssociatedSources)
					{
						var dbMasterSource = dbSource.MasterSource;
						if(dbMasterSource != null && !result.Contains(dbMasterSource))
							result.Add(dbMasterSource);
					}
				}

				return result.ConvertAll<IMasterSource>(dbMS => _managersProvider.SourceManager.Get((SourceID)dbMS.ID));
			}
		}
		/// <summary>
		/// Uses a DictionaryCache and subscribes to SourceSaved in the constructor; Dispose(true)
		/// removes that handler, so the DB manager no longer calls into a disposed manager.
		/// </summary>
		private class MySourceManager : SourceManager, IFtmMasterSourceManager
		{
			IManagersProvider _managersProvider;
			IDbMasterSourceManager _dbMasterSourceManager;

			public MySourceManager(IManagersProvider managersProvider)
				: base(new DictionaryCache<IMasterSource>())
			{
				_managersProvider = managersProvider;
				_dbMasterSourceManager = managersProvider.NextDB.DbMasterSourceManager;
				_dbMasterSourceManager.SourceSaved += DB_SourceSaved;
			}

			public IDbMasterSourceManager DbManager { get { return _dbMasterSourceManager; } }

			protected override void Dispose(bool disposing)
			{
				if(disposing)
				{
					_dbMasterSourceManager.SourceSaved -= DB_SourceSaved;
				}

				base.Dispose(disposing);
			}

			/// <summary>
			/// The live wrapper refreshes from the save. When NewValues is null, its cache entry is
			/// removed and disposed if it is IDisposable.
			/// </summary>
			void DB_SourceSaved(object sender, DataEventArgs e)
			{
				var ftmSrc = Get((SourceID)e.Data.ID) as FtmMasterSource;
				ftmSrc?.OnRecordSaved(e);

				if(e.NewValues == null)
				{
					var key = Cache != null ? GetCacheKey((SourceID)e.Data.ID) : null;
					if(key != null)
					{
						(Cache.Remove(key) as IDisposable)?.Dispose();
					}
				}
			}

			protected override IMasterSource InnerCreate(MasterSourceData data)
			{
				if(_managersProvider.CheckReadOnly())
					return null;

				IDbMasterSource dbMasterSource = _dbMasterSourceManager.CreateMasterSource();
				_dbMasterSourceManager.InitializeDbMasterSourceWithMasterSourceData(dbMasterSource, data);

				return Inflate((SourceID)dbMasterSource.ID, dbMasterSource);
			}

			/// <summary>
			/// Snapshots the record into MasterSourceData before removing it, so the caller gets
			/// the deleted source's data back.
			/// </summary>
			protected override MasterSourceData InnerDelete(IMasterSource item)
			{
				if(_managersProvider.CheckReadOnly())
					return null;

				IDbMasterSource dbMasterSource = ((FtmMasterSource)item).Record;
				var id = item.ID;
				MasterSourceData data = new MasterSourceData();
				DbMasterSourceManager.InitializeMasterSourceDataWithDbMasterSource(data, dbMasterSource);
				_dbMasterSourceManager.RemoveObject(dbMasterSource);

				return data;
			}

			/// <summary>
			/// Sorts the inflated sources by case-insensitive ToString text. The sort runs inside a
			/// CacheSwapper built from a new DictionaryCache&lt;string&gt; and
			/// SourceFormatInfo.Default, and the swapper is disposed when the sort ends.
			/// String.Compare orders null text before any other.
			/// </summary>
			protected override IList<IMasterSource> InnerGetAll()
			{
				var result = new List<IDbMasterSource>(_managersProvider.NextDB.DbMasterSourceManager.GetAll()).ConvertAll<IMasterSource>(dbMS => Inflate((SourceID)dbMS.ID, dbMS));

				using(new FormatInfo.CacheSwapper(new DictionaryCache<string>(), SourceFormatInfo.Default))
				{
					result.Sort((x, y) =>
					{
						var strX = x?.ToString();
						var strY = y?.ToString();
						return string.Compare(strX, strY, true);
					});
				}

				return result;
			}

			protected override IMasterSource InnerGet(SourceID id)
			{
				IDbMasterSource dbMasterSource = _dbMasterSourceManager.Get((int)id);

				return dbMasterSource != null ? Inflate((SourceID)dbMasterSource.ID, dbMasterSource) : null;
			}

			protected override IMasterSource InnerInflate(SourceID id, object dbObj)
			{
				return new FtmMasterSource(_managersProvider, dbObj as IDbMasterSource);
			}

			public override int Count
			{
				get
				{
					return DbManager.ObjectsCount;
				}
			}

			/// <summary>
			/// Converter handed to the sorted list, mapping each DB master source through the
			/// cached Inflate path.
			/// </summary>
			private IMasterSource InflateImpl(IDbMasterSource dbObj)
			{
				return Inflate((SourceID)dbObj.ID, dbObj);
			}

			/// <summary>
			/// The continuation runs only if the DB sort completes; a faulted or cancelled sort
			/// leaves the returned task cancelled, not holding a list.
			/// </summary>
			public Task<IFtmMasterSourceSortedList> GetSortedByTitle()
			{
				return DbManager.GetSortedByTitle(TemplatizedSourceFormatInfo.Default, true)
					.IgnoreExceptions()
					.ContinueWith(t => new FtmMasterSourceSortedList(t.Result, InflateImpl) as IFtmMasterSourceSortedList, TaskContinuationOptions.OnlyOnRanToCompletion);
			}
		}
		private partial class MyMediaManager : MediaManager, IFtmMediaManager
		{
			private FtmMediaSortedList _listSortedMedia;
			private readonly Dictionary<int, FtmMediaSortedList> _listSortedCategoryMedia = new Dictionary<int, FtmMediaSortedList>();

			IManagersProvider _managersProvider;
			IDbMediaFileManager _dbMediaFileManager;
			IDbMediaLinkManager _dbMediaLinkManager;

			/// <summary>
			/// Registers the save handler through WeakEventManagerHelper by event name; Dispose
			/// removes the same handler with the same arguments.
			/// </summary>
			internal MyMediaManager(IManagersProvider managersProvider)
				: base(new DictionaryCache<IMedia>())
			{
				_managersProvider = managersProvider;
				_dbMediaFileManager = managersProvider.NextDB.DbMediaFileManager;
				_dbMediaLinkManager = managersProvider.NextDB.DbMediaLinkManager;

				WeakEventManagerHelper.AddHandler<IDbMediaFileManager, DataEventArgs>(_dbMediaFileManager, nameof(IDbMediaFileManager.MediaSaved), DB_MediaSaved);
			}

			protected override void Dispose(bool disposing)
			{
				if(disposing)
				{
					WeakEventManagerHelper.RemoveHandler<IDbMediaFileManager, DataEventArgs>(_dbMediaFileManager, nameof(IDbMediaFileManager.MediaSaved), DB_MediaSaved);
				}

				base.Dispose(disposing);
			}

			/// <summary>
			/// Mirrors the master-source handler: the live wrapper refreshes, and when NewValues is
			/// null its cache entry is removed and disposed.
			/// </summary>
			void DB_MediaSaved(object sender, DataEventArgs e)
			{
				var ftmMedia = Get((MediaID)e.Data.ID) as FtmMedia;
				ftmMedia?.OnRecordSaved(e);

				if(e.NewValues == null)
				{
					var key = Cache != null ? GetCacheKey((MediaID)e.Data.ID) : null;
					if(key != null)
					{
						(Cache.Remove(key) as IDisposable)?.Dispose();
					}
				}
			}

			/// <summary>
			/// Passes itself as IMediaManager, so each FtmMedia refers back to this manager.
			/// </summary>
			protected override IMedia InnerInflate(MediaID id, object dbObj)
			{
				return new FtmMedia(_managersProvider, dbObj as IDbMediaFile, this as IMediaManager);
			}
		}
	}
}
