/*
 * Shows the note of a given media item and follows changed program settings.
 */
namespace FTM.UI.MediaModule
{
  using Common;
  using TaldaTor.Shared.Interfaces;

  public interface IMediaCollectionEditNotesView
  {
    void DisplayNote(IMedia media);
    void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info);
  }
}
