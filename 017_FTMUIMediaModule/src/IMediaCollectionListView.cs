namespace FTM.UI.MediaModule
{
  using Common;

  /// <summary>
  /// The sliings bar control being disposed before the owning form checks main menu states, so this view now holds the main menu.
  /// This may change and the main menu may eventually be pulled into the app main frame
  /// </summary>
  public interface IMediaCollectionListView
  {
    /// <summary>
    /// This view holds the main menu because the sliings bar control can be disposed before menu
    /// states are checked.
    /// </summary>
    void RepaintMediaList();
    void RefreshMediaList(int index);
    void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info);
    /// <summary>
    /// viewBy chooses the filter kind and selectedIdx the entry within that kind.
    /// </summary>
    void ChangeCategory(int viewBy, int selectedIdx);
    void ReceiveFocus();
    object[] GetListViewItems();
  }
}
