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
    MediaDeleted,
    // What a cloud upload step sends: the tree data, the data with new or changed media, new
    // media, the snapshot of the tree file.
    Data,
    DataNewMedia,
    DataModfiedMedia,
    NewMedia,
    Snapshot
  }
}
