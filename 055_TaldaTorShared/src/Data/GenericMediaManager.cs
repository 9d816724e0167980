/*
 * Stores media in a protected dictionary keyed by MediaID, so subclasses such as Fact's nested
 * media manager can build on the base listing. Created items are inflated into Media objects.
 * Deletion hands back a MediaData snapshot, and lookups return null for missing IDs.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    public class GenericMediaManager : MediaManager
    {
        #region Class Members

        protected Dictionary<MediaID, IMedia> _items = new Dictionary<MediaID, IMedia>();

        #endregion

        #region Constructors

        public GenericMediaManager() : base(null) { }

        #endregion

        #region Overridden Manager<MediaID,IMedia,MediaData> Members

        protected override IMedia InnerInflate(MediaID id, object data) { return new Media(data as MediaData); }

        protected override IList<IMedia> InnerGetAll() { return new List<IMedia>(this._items.Values); }

        protected override IMedia InnerCreate(MediaData data)
        {
            IMedia item = this.Inflate(data.ID, data);
            // Unlike Attach, this Add throws when the ID already exists.
            this._items.Add(item.ID, item);
            return item;
        }

        protected override MediaData InnerDelete(IMedia item)
        {
            MediaData data = new MediaData(item);
            this._items.Remove(item.ID);
            return data;
        }

        public override IMedia Attach(IMedia item)
        {
            // A second attach with an existing ID is ignored, and the first stored instance is
            // kept.
            if(!this._items.ContainsKey(item.ID))
                this._items.Add(item.ID, item);
            return item;
        }

        public override IMedia Detach(IMedia item)
        {
            // Removing an ID that is not stored does nothing.
            this._items.Remove(item.ID);
            return item;
        }

        #endregion
        #region Overridden MediaManager Members

        protected override IMedia InnerGet(MediaID id) { return this._items.ContainsKey(id) ? this._items[id] : null; }

        public override int Count { get { return this._items.Count; } }

        #endregion
    }
}
