/*
 * One shared trace source where the library writes warnings, including missing-algorithm fallbacks
 * during comparison.
 */
namespace RecordLinkage
{
    using System.Diagnostics;

    internal static class TraceSources
    {
        public static readonly TraceSource Default = new TraceSource("RecordLinkage");
    }
}
