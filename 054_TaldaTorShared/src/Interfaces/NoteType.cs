namespace TaldaTor.Shared.Interfaces
{
    public enum NoteType 
    { 
        /// <summary>
        /// General is 0, so it is the default note type. Unknown is last, so adding values before
        /// it changes its number.
        /// </summary>
        General, 
        Research,
        Unknown,
        /// <summary>
        /// An evidence note: the notes editor shows it as the owner's general note. Notes are
        /// stored by type name, so a tree's "Evidence" notes read back as this.
        /// </summary>
        Evidence,
        /// <summary>
        /// Kinds the report note groups of the Publish workspace name; appended, so the values
        /// above keep their numbers.
        /// </summary>
        Both,
        SourceNoteType,
        Temporary,
        Biography,
        General_Private,
        Bibliography,
        Fact,
        Language,
        /// <summary>
        /// Note is the name for General, the plain note a note with no category is.
        /// </summary>
        Note = General
    }
}
