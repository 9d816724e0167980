using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    /// <summary>
    /// The notes dialog: shows the notes of one owner of the given kind under a title.
    /// </summary>
    public interface INotesDialog
    {
        void DisplayNote(INoteContainer inc, NoteType nt, string title);
    }
}
