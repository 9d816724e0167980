/*
 * Exposes a read-only count of the notes that are not empty.
 */
namespace FTM.Shared.Interfaces
{
    public interface IFtmNoteManager
    {
        int NotEmptyNotesCount { get; }
    }
}
