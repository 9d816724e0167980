using System;

namespace FTM.Charting.Shared.Utilities
{
    /// <summary>
    /// The chart has nothing to draw (no pages, or an area without width or height).
    /// </summary>
    public class EmptyChartException : Exception
    {
    }
}
