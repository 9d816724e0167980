namespace FTM.Shared.FileDownloader
{
    /// <summary>
    /// One byte range of a download: where it began, where writing has got to and where it ends
    /// (0: read to the end of the stream), with its state and the tries made.
    /// </summary>
    public class Segment
    {
        public int Index { get; set; }
        public long InitialStartPosition { get; set; }
        public long StartPosition { get; set; }
        public long EndPosition { get; set; }
        public SegmentState State { get; set; }
        public int CurrentTry { get; set; }

        /// <summary>A try starts: the segment connects.</summary>
        public void BeginWork()
        {
            CurrentTry++;
            State = SegmentState.Connecting;
        }

        /// <summary>The bytes just written move the segment's position on.</summary>
        public void IncreaseStartPosition(long size)
        {
            StartPosition += size;
        }
    }
}
