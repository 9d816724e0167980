using System.Windows;

namespace FTM.Shared.Controls.PieChart
{
    /// <summary>
    /// A series of the pie chart (the statistics dashboard declares one among its resources).
    /// </summary>
    public class Series : FrameworkElement, ISeriesView
    {
    }
}
