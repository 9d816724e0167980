/*
 * Stores notes by NoteID and gives each note the owner passed to the constructor. The owner is
 * applied when notes are inflated or attached, and cleared when they are detached.
 */
using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    public class GenericNoteManager : NoteManager
    {
        #region Class Members

        private object _owner;
        protected Dictionary<NoteID, INote> _items = new Dictionary<NoteID, INote>();

        #endregion

        #region Constructors

        public GenericNoteManager(object owner) : base(null) { this._owner = owner; }

        #endregion
        #region Overridden Manager<NoteID,INote,NoteData> Members

        protected override INote InnerInflate(NoteID id, object data) { return new Note(this._owner, data as NoteData); }

        protected override IList<INote> InnerGetAll() { return new List<INote>(this._items.Values); }

        protected override INote InnerCreate(NoteData data)
        {
            // Moves up to the next free ID and writes it back into data. For example, if 3 and 4
            // are taken and data.ID is 3, it tries 4 and then settles on 5.
            while(this._items.ContainsKey(data.ID))
                data.ID = (NoteID)((int)data.ID + 1);
            INote item = this.Inflate(data.ID, data);
            this._items.Add(item.ID, item);
            return item;
        }

        protected override NoteData InnerDelete(INote item)
        {
            NoteData data = new NoteData(item);
            this._items.Remove(item.ID);
            return data;
        }

        protected override INote InnerGet(NoteID id) { return this._items.ContainsKey(id) ? this._items[id] : null; }

        public override INote Attach(INote item)
        {
            (item as Note).Owner = this._owner;
            this._items.Add(item.ID, item);
            return item;
        }

        public override INote Detach(INote item)
        {
            // The owner is cleared only when the note was actually stored here.
            if(this._items.Remove(item.ID))
                (item as Note).Owner = null;
            return item;
        }

        public override int Count { get {return this._items.Count;}}

        #endregion
    }
}
