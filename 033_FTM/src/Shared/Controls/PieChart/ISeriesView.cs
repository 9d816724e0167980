namespace FTM.Shared.Controls.PieChart
{
    /// <summary>
    /// A series as a pie chart shows it.
    /// </summary>
    public interface ISeriesView
    {
    }
}
