/*
 * Holds relationships in a dictionary keyed by RelationshipID. It inflates Relationship objects
 * from RelationshipData and returns a data snapshot on delete. A relationship can also be found by
 * its two person IDs regardless of their order.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{

    /// <summary>
    /// Summary description for GenericRelationshipManager.
    /// </summary>
    /// 
    internal class GenericRelationshipManager : RelationshipManager
    {
        #region Class Members

        private Dictionary<RelationshipID, IRelationship> _items = new Dictionary<RelationshipID, IRelationship>();

        #endregion

        #region Constructors

        public GenericRelationshipManager() : base(null) { }

        #endregion
        #region Overridden Manager<RelationshipID,IRelationship,RelationshipData> Members

        protected override IRelationship InnerInflate(RelationshipID id, object data) { return new Relationship(data as RelationshipData); }

        protected override IList<IRelationship> InnerGetAll() { return new List<IRelationship>(this._items.Values); }

        protected override IRelationship InnerCreate(RelationshipData data)
        {
            IRelationship item = this.Inflate(data.ID, data);
            // Dictionary.Add throws when the ID is already stored.
            this._items.Add(item.ID, item);
            return item;
        }
        protected override RelationshipData InnerDelete(IRelationship item)
        {
            RelationshipData data = new RelationshipData(item);
            this._items.Remove(item.ID);
            return data;
        }
        protected override IRelationship InnerGet(RelationshipID id) { return this._items.ContainsKey(id) ? this._items[id] : null; }
        #endregion
        #region Overridden RelationshipManager Members

        /// <summary>
        /// Scans every relationship and returns the first whose primary and secondary are each one
        /// of p1 or p2, so the argument order does not matter. For example, a relationship with
        /// primary A and secondary B is returned by both Get(A, B) and Get(B, A).
        /// </summary>
        public override IRelationship Get(PersonID p1, PersonID p2)
        {
            foreach(IRelationship relationship in this._items.Values)
            {
                // Both ends are read as PersonIDs through ID.Get, so they can be compared directly
                // with the arguments.
                PersonID primary = ID.Get<PersonID>(relationship.Primary);
                PersonID secondary = ID.Get<PersonID>(relationship.Secondary);
                if(primary == p1 || primary == p2)
                    if(secondary == p1 || secondary == p2)
                        return relationship;
            }
            // No stored relationship links the two IDs.
            return null;
        }

        public override int Count               { get { return this._items.Count; } }

        #endregion
    }
}
