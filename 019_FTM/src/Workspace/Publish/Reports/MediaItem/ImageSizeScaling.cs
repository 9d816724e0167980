namespace FTM.Workspace.Publish.Reports.MediaItem
{
    /// <summary>
    /// Image size options
    /// </summary>
    public enum ImageSizeScaling
    {
        /// <summary>
        /// Determine scale based on image size
        /// </summary>
        Auto,
        /// <summary>
        /// Fixed percentage steps used instead of Auto, which stays the default at 0.
        /// </summary>
        Scale_25,
        Scale_33,
        Scale_50,
        Scale_67,
        Scale_75,
        Scale_100
    }
}
