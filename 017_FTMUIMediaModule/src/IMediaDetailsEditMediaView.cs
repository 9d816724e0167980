namespace FTM.UI.MediaModule
{
  using Common;

  /// <summary>
  /// Tthe View owns the container and all or its surrounding media object.
  /// </summary>
  public interface IMediaDetailsEditMediaView
  {
    /// <summary>
    /// This view owns the container and the media object around it.
    /// </summary>
    void UpdateView();
    void ReceiveFocus();
    void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info);
  }
}
