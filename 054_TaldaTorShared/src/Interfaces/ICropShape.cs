namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// The crop of a person's preferred photo, kept with the hash of the image file it was made on.
    /// </summary>
    public interface ICropShape
    {
        string OriginalFileHash { get; }

        double X { get; }

        double Y { get; }

        double Width { get; }

        double Height { get; }
    }
}
