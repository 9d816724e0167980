namespace FTM.UI.MediaModule
{
  /// <summary>
  /// All means no filter; every other value narrows the media list (PhotoOnly: pictures only).
  /// Kept in 003 so the media parts below the workspace (the crop dialog) can name it.
  /// </summary>
  public enum MediaListFilterType
  {
    All,
    MediaCategory,
    MasterSource,
    LinkedPerson,
    ImmediateFamily,
    History,
    PhotoOnly,
    Album
  }
}
