namespace FTM.UI.MediaModule
{
  /// <summary>
  /// All means no filter; every other value narrows the media list.
  /// </summary>
  public enum MediaListFilterType
  {
    All,
    MediaCategory,
    MasterSource,
    LinkedPerson,
    ImmediateFamily,
    History
  }
}
