namespace FTM.Shared.Controls.PieChart
{
    /// <summary>
    /// A point (a slice) of a pie chart's series, as the chart's click and hover handlers receive it.
    /// </summary>
    public class ChartPoint
    {
    }
}
