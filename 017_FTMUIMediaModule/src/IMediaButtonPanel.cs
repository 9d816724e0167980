/*
 * Lets a button panel refresh its button states and follow changed settings.
 */
namespace FTM.UI.MediaModule
{
  using Common;

  public interface IMediaButtonPanel
  {
    void UpdateButtonState();
    void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info);
  }
}
