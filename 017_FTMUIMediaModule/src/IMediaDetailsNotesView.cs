/*
 * A notes pane that clears its list, takes focus and shows a media item's note.
 */
namespace FTM.UI.MediaModule
{
  using TaldaTor.Shared.Interfaces;

  public interface IMediaDetailsNotesView
  {
    void ClearNotesList();
    void TakeFocus();
    void DisplayNote(IMedia media);
  }
}
