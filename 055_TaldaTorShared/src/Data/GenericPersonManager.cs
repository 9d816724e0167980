/*
 * Keeps people in a dictionary keyed by PersonID beneath the cache-based base manager. Creation
 * inflates Person objects from PersonData and stores them by ID, and deletion returns a PersonData
 * snapshot taken before removal.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Migration;

namespace TaldaTor.Shared.Data
{
    /// <summary>
    /// Summary description for GenericPersonManager.
    /// </summary>
    /// 
    public class GenericPersonManager : MyCacheBasedPersonManager
    {
        #region Class Members

        private Dictionary<PersonID, IPerson> _items = new Dictionary<PersonID, IPerson>();

        #endregion

        #region Constructors

        public GenericPersonManager() : base(null) { }

        #endregion

        #region Overridden Manager<PersonID,IPerson,PersonData> Members

        protected override IPerson InnerInflate(PersonID id, object data) { return new Person(data as PersonData); }

        /// <summary>
        /// Copies the values, so callers can change the list without affecting the store.
        /// </summary>
        protected override IList<IPerson> InnerGetAll() { return new List<IPerson>(this._items.Values); }

        protected override IPerson InnerCreate(PersonData data)
        {
            IPerson item = this.Inflate(data.ID, data);
            // Throws ArgumentException if a person with this ID is already stored.
            this._items.Add(item.ID, item);
            return item;
        }

        protected override PersonData InnerDelete(IPerson item)
        {
            PersonData data = new PersonData(item);
            this._items.Remove(item.ID);
            return data;
        }

        /// <summary>
        /// Returns null rather than throwing when the ID is unknown.
        /// </summary>
        protected override IPerson InnerGet(PersonID id) { return this._items.ContainsKey(id) ? this._items[id] : null; }

        public override IPerson Attach(IPerson item)
        {
            // Attaching a person whose ID is already present throws.
            this._items.Add(item.ID, item);
            return item;
        }

        public override IPerson Detach(IPerson item)
        {
            // Detaching an unknown person is a no-op.
            this._items.Remove(item.ID);
            return item;
        }

        #endregion
        #region Overridden MyCacheBasedPersonManager Members

        public override int Count { get { return this._items.Count; } }

        #endregion
    }
}
