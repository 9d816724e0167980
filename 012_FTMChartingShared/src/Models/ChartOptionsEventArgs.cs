using System;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// A change of a chart's options, sent to the consumers registered for the change's name
    /// (BaseChartOptions.AddConsumer).
    /// </summary>
    public class ChartOptionsEventArgs : EventArgs
    {
    }

    public delegate void ChartOptionEventHandler(object sender, ChartOptionsEventArgs args);
}
