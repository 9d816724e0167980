namespace FTM.UI.MediaModule
{
  using Common;
  using TaldaTor.Shared.Interfaces;


  // This is one-off interface for the caption subclass of MediaDetailsEditMediaContainer
  public interface IMediaDetailsEditCaptionContainer
  {
    /// <summary>
    /// A one-off contract for the caption subclass of MediaDetailsEditMediaContainer.
    /// </summary>
    void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info);
  }
}
