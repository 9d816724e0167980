using TaldaTor.Shared.Interfaces;

namespace FTM.Shared {

    /// <summary>
    /// The same structure as NoteOwner to facilitate checking
    /// if a note item owner is defined for each note.
    /// </summary>
    public interface INoteItemOwner {
        /// <summary>
        /// This mirrors NoteOwner member by member, so keep the two in step when an owner kind is
        /// added.
        /// </summary>
        NoteOwner NoteOwner { get; }
        IPlace Place { get; }
        IMedia Media { get; }
        ICitation Source { get; }
        IPerson Person { get; }
        IFact Fact { get; }
        IRelationship Relationship { get; }
    }
}
