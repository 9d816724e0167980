namespace FTM.Shared.FileDownloader
{
    /// <summary>A byte range of a file to download, from StartPosition up to EndPosition.</summary>
    public class CalculatedSegment
    {
        public CalculatedSegment(long startPosition, long endPosition)
        {
            StartPosition = startPosition;
            EndPosition = endPosition;
        }

        public long StartPosition { get; }
        public long EndPosition { get; }
    }
}
