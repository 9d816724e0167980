namespace FTM.UI.MediaModule
{
  using Common;

  // This class owns the container that holds the sub-views
  public interface IMediaDetailsBottomView
  {
    /// <summary>
    /// This view owns the container holding the notes and people and places sub-views.
    /// </summary>
    void DisplayNotesView();
    void DisplayPeoplePlacesView();
    void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info);
    void ReceiveFocus();
    void UpdateNotesTabCount();
  }
}
