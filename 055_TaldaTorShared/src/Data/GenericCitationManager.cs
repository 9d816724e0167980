/*
 * Keeps citations in a dictionary keyed by SourceID. Creation inflates a SourceCitation from
 * CitationData and stores it under the citation's ID. Deletion returns a CitationData snapshot
 * taken before removal, and lookups return null for unknown IDs.
 */
using System;
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    public class GenericCitationManager :  CitationManager
    {
        #region Class Members

        private Dictionary<SourceID, ICitation> _items = new Dictionary<SourceID, ICitation>();

        #endregion

        #region Constructors

        public GenericCitationManager() : base(null) { }

        #endregion

        #region Overridden Manager<SourceID,ICitation,CitationData> Members

        protected override ICitation InnerInflate(SourceID id, object data) { return new SourceCitation(data as CitationData); }

        /// <summary>
        /// Returns a new list, so changes to the result do not touch the stored citations.
        /// </summary>
        protected override IList<ICitation> InnerGetAll() { return new List<ICitation>(this._items.Values); }

        protected override ICitation InnerCreate(CitationData data)
        {
            ICitation item = this.Inflate(data.ID, data);
            // Dictionary.Add throws ArgumentException when a citation with this ID is already
            // stored.
            this._items.Add(item.ID, item);
            return item;
        }

        protected override CitationData InnerDelete(ICitation item)
        {
            CitationData data = new CitationData(item);
            this._items.Remove(item.ID);
            return data;
        }

        public override ICitation Attach(ICitation item)
        {
            // Attaching an ID that is already present throws, as in InnerCreate.
            this._items.Add(item.ID, item);
            return item;
        }

        public override ICitation Detach(ICitation item)
        {
            // Detaching an unknown citation has no effect; Dictionary.Remove just returns false.
            this._items.Remove(item.ID);
            return item;
        }

        #endregion
        #region Overridden CitationManager Members

        protected override ICitation InnerGet(SourceID id) { return this._items.ContainsKey(id) ? this._items[id] : null; }

        public override int Count { get {return this._items.Count; }}

        public override IEnumerable<ICitation> GetAssociatedCitations()
        {
          throw new NotImplementedException("missing new implementation");
        }

        public override ICitation FindCitation(ICitation testCitation)
        {
          throw new NotImplementedException("missing new implementation");
        }

        #endregion
    }
}
