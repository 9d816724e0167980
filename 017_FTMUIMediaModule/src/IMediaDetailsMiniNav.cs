/*
 * A mini navigator that reloads the collection, selects a given media item and follows settings
 * changes.
 */
namespace FTM.UI.MediaModule
{
  using Common;
  using TaldaTor.Shared.Interfaces;

  public interface IMediaDetailsMiniNav
  {
    void UpdateCollection();
    void SelectMedia(IMedia media);
    void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info);
  }
}
