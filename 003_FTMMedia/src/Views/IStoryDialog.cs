/*
 * Story dialog that initializes, updates the person name, and refreshes one fact field, one note
 * field or all fields.
 */
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
namespace FTM.Media.Views
{
    public interface IStoryDialog
    {
        void InitView();
        void UpdatePersonName(string name);
        bool IsReady { get; }
        void UpdateFactField(FactID factId);
        void UpdateNoteField(NoteID noteId);
        void UpdateAllFields();
    }
}
