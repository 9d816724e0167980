namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// A media item that offers services on its file.
    /// </summary>
    public interface IMediaServiceContainer
    {
        IMediaFileHashService GetHashService();
    }

    /// <summary>
    /// Switches the calculation of a media item's file hash on and off (off while its file is
    /// being deleted).
    /// </summary>
    public interface IMediaFileHashService
    {
        void EnableCalculation();

        void DisableCalculation();

        /// <summary>
        /// Recomputes the media item's file hash after its file changed.
        /// </summary>
        void UpdateFileHash();
    }
}
