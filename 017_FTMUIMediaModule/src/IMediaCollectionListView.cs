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
    /// <summary>
    /// isSelected: the entry at index is selected as well as shown.
    /// </summary>
    void RefreshMediaList(int index, bool isSelected);
    /// <summary>
    /// Whether the list shows the people's colour-coding column.
    /// </summary>
    bool ShowColorCodingColumn { get; }
    void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info);
    /// <summary>
    /// viewBy chooses the filter kind and selectedIdx the entry within that kind.
    /// </summary>
    void ChangeCategory(int viewBy, int selectedIdx);
    void ReceiveFocus();
    object[] GetListViewItems();
  }
}
