using System.Collections.Generic;
using TaldaTor.Shared;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Two sticky notes are the same row of the list when the note, its person, text, state,
    /// like and deletion are the same.
    /// </summary>
    public class StickyNoteListComparer : IEqualityComparer<IStickyNote>
    {
        public bool Equals(IStickyNote x, IStickyNote y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            return x.ID == y.ID && x.PersonID == y.PersonID && x.Text == y.Text && x.Status == y.Status
                && x.IsLiked == y.IsLiked && x.IsDeleted == y.IsDeleted;
        }

        public int GetHashCode(IStickyNote obj) => obj?.ID ?? 0;
    }
}
