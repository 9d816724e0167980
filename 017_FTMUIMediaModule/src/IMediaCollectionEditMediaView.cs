namespace FTM.UI.MediaModule
{
  using Common;

  /// <summary>
  /// Tthe View owns the container and all or its surrounding media object.
  /// </summary>
  public interface IMediaCollectionEditMediaView
  {
    /// <summary>
    /// This view owns the container around the media object being edited.
    /// </summary>
    void UpdateView();
    void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info);
  }
}
