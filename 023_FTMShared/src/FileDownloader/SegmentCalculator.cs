namespace FTM.Shared.FileDownloader
{
    /// <summary>Splits a file into consecutive byte ranges to download one after another.</summary>
    public class SegmentCalculator
    {
        /// <summary>
        /// At most maxSegments ranges, none smaller than minSegmentSize (but a file smaller than
        /// that is one range); the last takes the remainder. A file of unknown size is one range
        /// read to the end.
        /// </summary>
        public CalculatedSegment[] GetSegments(int maxSegments, long fileSize, long minSegmentSize)
        {
            if (fileSize <= 0)
                return new[] { new CalculatedSegment(0, 0) };
            long count = minSegmentSize > 0 ? fileSize / minSegmentSize : maxSegments;
            if (count > maxSegments)
                count = maxSegments;
            if (count < 1)
                count = 1;
            long size = fileSize / count;
            var segments = new CalculatedSegment[count];
            for (long i = 0; i < count; i++)
                segments[i] = new CalculatedSegment(i * size, i == count - 1 ? fileSize : (i + 1) * size);
            return segments;
        }
    }
}
