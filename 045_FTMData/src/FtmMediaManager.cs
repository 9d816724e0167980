/*
 * Manages the media attached to a single container object, on top of the cached MediaManager base.
 * Inflate chooses FtmLinkedMedia when a link row joins the file to the container, and plain
 * FtmMedia otherwise. Link-save events forwarded from FtmMedia arrive at DB_MediaLinkSaved. There
 * the linked wrapper is refreshed, and on an insert or delete the cached instance is evicted, so
 * the next Get re-inflates with the right type. Writes return null when the provider is read-only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using FTM.Data.DB;
using FTM.Data.DF;
using FTM.Data.NextDB.Managers;
using FTM.Data.Sort;
using FTM.Data.NextDB.Sort;

namespace FTM.Data
{
	class FtmMediaManager<DBT> : MediaManager, IEditableObject, IMediaManager where DBT : IDbDataObject
	{
		protected BaseManaged23<DBT> _container;
		protected IManagersProvider _managersProvider;
		protected IDbMediaFileManager _dbMediaFileManager;
		protected IDbMediaLinkManager _dbMediaLinkManager;

		internal FtmMediaManager(IManagersProvider managersProvider, BaseManaged23<DBT> container)
			: base(CacheFactory.CreateDefaultCache<IMedia>())
		{
			_container = container;
			_managersProvider = managersProvider;
			_dbMediaFileManager = _managersProvider.NextDB.DbMediaFileManager;
			_dbMediaLinkManager = _managersProvider.NextDB.DbMediaLinkManager;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		public void DB_MediaLinkSaved(object sender, DataEventArgs e)
		{
			// Index 3 of the value arrays holds the media ID: the old values on update or delete,
			// the new values on insert.
			var id = e.OldValues != null ? (MediaID)(int)e.OldValues[3] : (MediaID)(int)e.NewValues[3];
			var ftmMedia = Get(id) as FtmLinkedMedia;
			if (ftmMedia != null)
			{
				ftmMedia.OnRecordSaved(e);
			}

			// Cleanup from Replaced
			if (e.NewValues == null || e.OldValues == null)
			{
				string cacheKey = Cache != null ? GetCacheKey(id) : null;
				if (cacheKey != null)
				{
					var o = (object)Cache.Remove(cacheKey);
					(o as IDisposable)?.Dispose();
				}
			}
		}

		#region Overrides of MediaManager

		protected override IMedia InnerCreate(MediaData data)
		{
			if (_managersProvider.CheckReadOnly())
				return null;

			var dbMedia = _dbMediaFileManager.CreateMediaFile(_container.Record, data, -1);
			return Inflate(dbMedia.ID, dbMedia);
		}

		protected override MediaData InnerDelete(IMedia item)
		{
			if (_managersProvider.CheckReadOnly())
				return null;

			var ftmMedia = (FtmMedia)item;

			var result = new MediaData();
			// The media data is captured from the record before the link is removed.
			DbMediaFileManager.InitializeMediaDataWithDbMedia(result, ftmMedia.Record);

			_dbMediaLinkManager.RemoveMediaFile(_container.Record, ftmMedia.Record);
			return result;
		}

		[Obsolete("GetAll should be removed")]
		protected override IList<IMedia> InnerGetAll()
		{
			var result = new List<IDbMediaFile>(_dbMediaFileManager.GetMediaFiles(_container.Record))
				.ConvertAll(dbMedia => Inflate(dbMedia.ID, dbMedia));

			// Items are ordered by their IOrdered.Order, that is the link's FileOrder, using
			// OrderComparer.
			result.Sort((x, y) => new OrderComparer().Compare((x as IOrdered).Order, (y as IOrdered).Order));

			return result;
		}

		protected override IMedia InnerGet(MediaID id)
		{
			IMedia result = null;
			var dbMedia = _dbMediaFileManager.Get(id);
			// A file that exists but is not among this container's media files yields null.
			if (dbMedia != null && _dbMediaFileManager.GetMediaFiles(_container.Record).Contains(dbMedia))
			{
				result = Inflate(dbMedia.ID, dbMedia);
			}
			return result;
		}

		public override IMedia Attach(IMedia item)
		{
			if (_managersProvider.CheckReadOnly())
				return null;

			var record = ((FtmMedia)item).Record;

			_dbMediaLinkManager.AddMediaFile(_container.Record, record, -1);
			return Inflate(record.ID, record);
		}

		public override IMedia Detach(IMedia item)
		{
			if (_managersProvider.CheckReadOnly())
				return null;

			var id = item.ID;
			var record = ((FtmMedia)item).Record;

			_dbMediaLinkManager.RemoveMediaFile(_container.Record, record);

			// The result comes from the global media manager, not from this container's manager.
			return _managersProvider.MediaManager.Get(record.ID);
		}

		protected override IMedia InnerInflate(MediaID id, object dbObj)
		{
			var dbMedia = (IDbMediaFile)dbObj;
			var dbMediaLink = _dbMediaLinkManager.GetMediaLink(id, _container.Record);

			if (dbMediaLink != null)
			{
				return new FtmLinkedMedia(_managersProvider, dbMediaLink, this);
			}
			else
			{
				return new FtmMedia(_managersProvider, dbMedia, this);
			}
		}

		public override int Count
		{
			get
			{
				// Records that implement IDbMediaCounter supply stored counts; otherwise the count
				// is queried.
				if (_container.Record is IDbMediaCounter)
				{
					return (_container.Record as IDbMediaCounter).MediaDirectlyLinkedCount;
				}
				return _dbMediaFileManager.GetMediaFilesCount(_container.Record);
			}
		}

		public override int CountAll
		{
			get
			{
				if (_container.Record is IDbMediaCounter)
				{
					return (_container.Record as IDbMediaCounter).MediaLinkedCount;
				}
				return base.CountAll;
			}
		}

		FtmLinkedMedia InflateFromMediaLink(IDbMediaLink mediaLink)
		{
			return new FtmLinkedMedia(this._managersProvider, mediaLink, this);
		}
		#endregion

		public IList<IMedia> GetAssociatedMedia()
		{
			IList<IMedia> result = _dbMediaFileManager.GetMediaFiles(_container.Record).ToList()
				.ConvertAll(m => Inflate(m.ID, m));

			return result;
		}

		public System.Threading.Tasks.Task<IFtmMediaSortedList> GetSortedAssociatedMedia(bool isImageOnly = false, bool deep = true, bool distinct = false)
		{
			var sortOrder = MediaFileSortOrder.ByFilename;
			if (FTM.Shared.Settings.Default.UseMediaCaptionInsteadOfFilename)
				sortOrder = MediaFileSortOrder.ByCaption;

			System.Threading.Tasks.Task<IDbUpdatableMediaLinkSortedList> task;
			// Persons and facts use a query across all their media links that honours deep and
			// distinct. Other containers query only links to the record itself and ignore those
			// two flags.
			if (_container.Record is IDbPerson || _container.Record is IDbFact)
			{
				IDbDataObject recordID = (IDbDataObject)_container.Record;
				task = _dbMediaLinkManager.GetSortedAllMediaLinksForObject(sortOrder, recordID, isImageOnly, true, deep, distinct);
			}
			else
			{
				task = _dbMediaLinkManager.GetSortedForSpecificObjectBySortOrder(sortOrder, _container.Record, isImageOnly, true);
			}

			// With OnlyOnRanToCompletion, a faulted or canceled query leaves the returned task
			// canceled. On success, links are wrapped with InflateFromMediaLink as the factory
			// that turns them into FtmLinkedMedia.
			return task.IgnoreExceptions().ContinueWith(t =>
			{
				return (IFtmMediaSortedList)new FtmLinkedMediaSortedList(t.Result, InflateFromMediaLink);
			}, System.Threading.Tasks.TaskContinuationOptions.OnlyOnRanToCompletion);
		}

		#region IEditableObject	Members
		/// <summary>
		/// The edit methods do nothing; each change is saved as it is made.
		/// </summary>
		void IEditableObject.BeginEdit()
		{
		}

		void IEditableObject.CancelEdit()
		{
		}

		void IEditableObject.EndEdit()
		{
		}
		#endregion
	}
}
