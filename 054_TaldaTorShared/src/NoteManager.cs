/*
 * A note manager whose only addition is a lookup of a note by its NoteType, built on the base
 * predicate Find.
 */
using System;
using TaldaTor.Shared.Properties;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    public abstract class NoteManager : Manager2<NoteID, INote, NoteData>
    {
        public NoteManager(MyCache<INote> cache)
            : base(cache)
        {

        }
        #region Methods

        public INote Find(NoteType type)
        {
            return Find(delegate(INote n) { return n.Type == type; });
        }

        #endregion
    }
}
