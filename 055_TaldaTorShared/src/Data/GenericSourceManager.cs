/*
 * Keeps master sources in memory in a dictionary keyed by source ID, filling in the Inner* hooks
 * and Attach/Detach of SourceManager. Creation inflates the data into a Source and stores it, and
 * deletion snapshots the item as MasterSourceData before removing it.
 */
using System.Collections.Generic;

using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
	public class GenericSourceManager : SourceManager
	{
		private Dictionary<SourceID, IMasterSource> _items = new Dictionary<SourceID,IMasterSource>();

		public GenericSourceManager() : base(null)
		{
		}

		protected override IMasterSource InnerInflate(SourceID id, object data)
		{
			return new Source(data as MasterSourceData);
		}

		protected override IList<IMasterSource> InnerGetAll()
		{
			return new List<IMasterSource>(_items.Values);
		}

		/// <summary>
		/// Dictionary.Add throws ArgumentException if a source with the same ID is already stored,
		/// so duplicate IDs fail here and in Attach.
		/// </summary>
		protected override IMasterSource InnerCreate(MasterSourceData data)
		{
			IMasterSource source = Inflate(data.ID, data);
			_items.Add(source.ID, source);
			return source;
		}

		protected override MasterSourceData InnerDelete(IMasterSource item)
		{
			MasterSourceData data = new MasterSourceData(item);
			_items.Remove(item.ID);
			return data;
		}

		public override IMasterSource Attach(IMasterSource item)
		{
			_items.Add(item.ID, item);
			return item;
		}

		public override IMasterSource Detach(IMasterSource item)
		{
			_items.Remove(item.ID);
			return item;
		}

		protected override IMasterSource InnerGet(SourceID id)
		{
			if (_items.ContainsKey(id))
				return _items[id];
			else
				return null;
		}

		public override int Count
		{
			get { return _items.Count; }
		}
	}
}
