/*
 * Exposes the note manager of an item that holds notes.
 */
namespace TaldaTor.Shared.Interfaces
{
    public interface INoteContainer
    {
        NoteManager Notes { get; }
    }
}
