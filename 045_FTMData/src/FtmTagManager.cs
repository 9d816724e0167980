using System.Collections.Generic;
using System.Linq;
using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
	/// <summary>
	/// The tags linked to one container record. A tag is known by its name among the tags of the
	/// container's kind of record; Create links that tag (made when missing), Delete and Detach
	/// unlink it and keep the tag itself.
	/// </summary>
	internal class FtmTagManager<DBT> : TagManager where DBT : IDbDataObject
	{
		private readonly IManagersProvider _managersProvider;
		private readonly BaseManaged23<DBT> _container;

		internal FtmTagManager(IManagersProvider managersProvider, BaseManaged23<DBT> container)
			: base(CacheFactory.CreateDefaultCache<ITag>())
		{
			_managersProvider = managersProvider;
			_container = container;
		}

		private IList<IDbTag> DbTags => _managersProvider.NextDB.DbTagManager.GetTags(_container.Record);

		public override int Count => DbTags.Count;

		protected override ITag InnerInflate(TagID id, object dbObj)
		{
			return new FtmTag(_managersProvider, (IDbTag)dbObj);
		}

		protected override IList<ITag> InnerGetAll()
		{
			return DbTags.Select(t => Inflate((TagID)t.ID, t)).ToList();
		}

		protected override ITag InnerGet(TagID id)
		{
			IDbTag tag = DbTags.FirstOrDefault(t => t.ID == (int)id);
			return tag != null ? Inflate(id, tag) : null;
		}

		protected override ITag InnerCreate(string name)
		{
			if (_managersProvider.CheckReadOnly())
				return null;

			DBT record = _container.Record;
			IDbTag tag = _managersProvider.NextDB.DbTagManager.GetTag(name, record)
				?? _managersProvider.NextDB.DbTagManager.CreateTag(0, name, false, null, false, record.Table.LinkTableID);
			_managersProvider.NextDB.DbTagLinkManager.AttachTag(record, tag);
			return Inflate((TagID)tag.ID, tag);
		}

		protected override string InnerDelete(ITag item)
		{
			if (_managersProvider.CheckReadOnly())
				return null;

			Detach(item);
			return item.Name;
		}

		public override ITag Attach(ITag item)
		{
			if (_managersProvider.CheckReadOnly())
				return null;

			_managersProvider.NextDB.DbTagLinkManager.AttachTag(_container.Record, ((FtmTag)item).Record);
			return item;
		}

		public override ITag Detach(ITag item)
		{
			if (_managersProvider.CheckReadOnly())
				return null;

			_managersProvider.NextDB.DbTagLinkManager.DetachTag(_container.Record, ((FtmTag)item).Record);
			return item;
		}
	}
}
