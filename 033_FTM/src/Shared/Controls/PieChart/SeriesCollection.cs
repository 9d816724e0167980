using System.Collections.ObjectModel;

namespace FTM.Shared.Controls.PieChart
{
    /// <summary>
    /// The series a pie chart shows.
    /// </summary>
    public class SeriesCollection : Collection<ISeriesView>
    {
    }
}
