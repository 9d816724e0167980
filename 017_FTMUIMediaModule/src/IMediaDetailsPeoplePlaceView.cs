using System.Collections.Generic;

namespace FTM.UI.MediaModule
{
  using Common;
  using TaldaTor.Shared.Interfaces;

  /// <summary>
  /// The links list covers every media passed to UpdateMedia; index selects one row.
  /// </summary>
  public interface IMediaDetailsPeoplePlaceView
  {
    void RefreshLinksList();
    void UpdateMedia(IList<IMedia> media);
    void SelectListItem(int index);
    void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info);
    /// <summary>
    /// Shows the wait cursor while the links are read.
    /// </summary>
    void Wait(bool waiting);
  }
}
