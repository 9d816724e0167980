using FTM.Shared;
using FTM.Shared.Commands;

namespace FTM.Data.Commands.Notes
{
    /// <summary>
    /// A command open around the change of one note.
    /// </summary>
    public interface INoteCommand : System.IDisposable
    {
    }
}

namespace FTM.Data.Commands.CommandCreators
{
    using FTM.Data.Commands.Notes;

    /// <summary>
    /// Opens the note commands (create, edit) around the change of a note; the object the note
    /// belongs to becomes the command's owner.
    /// </summary>
    public static class NoteCommandCreator
    {
        /// <summary>
        /// A fact's note is owned by the fact's person or relationship. The data manager is taken
        /// as callers give it; the owner is known from the note owner alone.
        /// </summary>
        public static INoteCommand Create<T>(INoteItemOwner noteOwner, DataManager dataManager) where T : CommandBoundary
        {
            CreatedCommandBoundary command = CommandCreatorHelper.Open<T>(null, null, false);
            switch (noteOwner.NoteOwner)
            {
                case NoteOwner.Person:
                case NoteOwner.PersonFact:
                    CommandCreatorHelper.SetOwner(command, noteOwner.Person);
                    break;
                case NoteOwner.Union:
                case NoteOwner.UnionFact:
                    CommandCreatorHelper.SetOwner(command, noteOwner.Relationship);
                    break;
                case NoteOwner.Media:
                    CommandCreatorHelper.SetOwner(command, noteOwner.Media);
                    break;
                case NoteOwner.Source:
                    CommandCreatorHelper.SetOwner(command, noteOwner.Source);
                    break;
                case NoteOwner.Place:
                    CommandCreatorHelper.SetOwner(command, noteOwner.Place);
                    break;
            }
            return command;
        }
    }
}
