/*
 * Wraps a media file together with the link record that attaches it to one owning object, so the
 * item also carries that link's ordering and owner. The base constructor loads the media file
 * named by the link's MediaFileID. FtmMediaManager.DB_MediaLinkSaved passes link-save events to
 * OnRecordSaved, which refreshes the held link. The owner is resolved once through the matching
 * manager and then cached.
 */
using System;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using FTM.Data.DB;
using TaldaTor.Shared.Interfaces;
using FTM.Data.DF;

namespace FTM.Data
{
	public class FtmLinkedMedia : FtmMedia, IOwned, IOrdered, ICloneable
	{
		protected IDbMediaLink _dbObjLink;
		protected object _owner;

		internal FtmLinkedMedia(IManagersProvider managersProvider, IDbMediaLink dbMediaLink, IMediaManager ftmMediaManager)
			: base(managersProvider, managersProvider.NextDB.DbMediaFileManager.Get(dbMediaLink.MediaFileID), ftmMediaManager)
		{
			_dbObjLink = dbMediaLink;
		}

		internal override void OnRecordSaved(FTM.Data.DB.DataEventArgs e)
		{
			// Only an insert (no old values) whose data has this link's ID replaces the held
			// record. Updates keep the existing record object.
			if (e.OldValues == null && e.NewValues != null && _dbObjLink.ID == e.Data.ID)
			{
				_dbObjLink = (IDbMediaLink)e.Data;
			}
			// Notification is raised for every event routed here, even when the record was not
			// replaced. The empty name follows the INotifyPropertyChanged convention for "all
			// properties may have changed".
			NotifyPropertyChanged(string.Empty);
		}

		#region IFtmMedia Members
		internal IDbMediaLink Record
		{
			get { return _dbObjLink; }
		}
		/// <summary>
		/// Gets the owner of the type Person, Fact, Citation, Relationship
		/// </summary>
		object IOwned.Owner
		{
			get
			{
				if (_owner != null)
				{
					return _owner;
				}

				// When no link or linked object exists, owner is null and nothing is cached, so
				// the lookup runs again on the next read.
				var owner = _dbObjLink?.LinkedDataObject;

				if (owner is IDbPerson)
				{
					_owner = _managersProvider.PersonManager.Get(owner.ID);
					return _owner;
				}
				else if (owner is IDbSource)
				{
					// A source record resolves through CitationManager, while a master source
					// resolves through SourceManager.
					_owner = _managersProvider.CitationManager.Get(owner.ID);
					return _owner;
				}
				else if (owner is IDbFact)
				{
					_owner = _managersProvider.FactManager.Get(owner.ID);
					return _owner;
				}
				else if (owner is IDbRelationship)
				{
					_owner = _managersProvider.RelationshipManager.Get(owner.ID);
					return _owner;
				}
				else if (owner is IDbMasterSource)
				{
					_owner = _managersProvider.SourceManager.Get(owner.ID);
					return _owner;
				}

				// Types outside the five handled ones come back as the raw database object and are
				// not cached.
				return owner;
			}
		}

		public int Order
		{
			get
			{
				return _dbObjLink.FileOrder;
			}
			set
			{
				_dbObjLink.FileOrder = value;
				// Each assignment saves the link at once, so reordering N items writes N times.
				_dbObjLink.Save();
			}
		}

		#endregion

		public object Clone()
		{
			// The clone shares the same link record object and re-fetches the media file through
			// the base constructor.
			return new FtmLinkedMedia(_managersProvider, _dbObjLink, _ftmMediaManager);
		}
	}
}
