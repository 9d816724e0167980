namespace FTM.Shared.Controls.PieChart
{
    /// <summary>
    /// The model of a pie chart (<see cref="Internal.IPieChart.Model"/>).
    /// </summary>
    public class ChartCore
    {
    }
}
