namespace FTM.Shared.TreeVault
{
  public enum ProgressAction
  {
    TableItemsLoaded,
    ThumbnailImageLoaded,
    ProfilePictureLoaded,
    CommonMediaSync,
    /// <summary>
    /// None is not first, so 0 is TableItemsLoaded, not None.
    /// </summary>
    None,
    MediaDeleted
  }
}
