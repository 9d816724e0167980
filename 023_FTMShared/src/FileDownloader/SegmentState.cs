/*
 * States of a single download segment, including the Finished and Error outcomes.
 */
using FTM.Shared.Instrumentation;

namespace FTM.Shared.FileDownloader
{
    public enum SegmentState
    {
        Idle,
        Connecting,
        Downloading,
        Paused,
        Finished,
        Error
    }
}
