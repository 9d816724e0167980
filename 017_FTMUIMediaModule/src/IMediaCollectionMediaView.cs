/*
 * A media view that shows total and selected item counts, sets the thumbnail size, and follows
 * sync, settings and current-folder changes.
 */
namespace FTM.UI.MediaModule
{
  using Common;
  using FTM.Media.Views;

  public interface IMediaCollectionMediaView
  {
    void UpdateItemCount(int count);
    void UpdateSelectedItemCount(int count);
    void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info);
    void SyncStateChanged();
    void ChangeThumbsize(MediaSize size);
    void UpdateThumbsize();
    void CurrentMediaFolderIdChanged(int currentFolderId);
  }
}
