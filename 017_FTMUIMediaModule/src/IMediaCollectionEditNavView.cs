/*
 * An edit navigation view that switches among its facts, links and notes panes, takes focus, and
 * shows a media item.
 */
namespace FTM.UI.MediaModule
{
  using Common;
  using TaldaTor.Shared.Interfaces;

  public interface IMediaCollectionEditNavView
  {
    void ShowFactsView();
    void ShowLinksView();
    void ShowNotesView();
    void ReceiveFocus();

    void UpdateMedia(IMedia media, bool refresh);
    void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info);
  }
}
