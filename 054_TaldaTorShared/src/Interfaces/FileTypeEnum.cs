namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// The kind of a media record: a media file of the tree (Picture; Image and Photo name the
    /// same kind), a media folder, or one of the album and slide-show kinds.
    /// </summary>
    public enum FileTypeEnum
    {
        Media,
        Picture,
        Image = Picture,
        Photo = Picture,
        Video,
        Album,
        Playlist,
        AwSpot,
        Asset,
        LinkedMedia,
        Folder
    }
}
