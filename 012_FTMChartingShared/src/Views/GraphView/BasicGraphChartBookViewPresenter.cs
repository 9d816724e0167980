namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// The presenter of a graph chart of a book view.
    /// </summary>
    public class BasicGraphChartBookViewPresenter : BasicGraphChartViewPresenter
    {
        public BasicGraphChartBookViewPresenter()
            : base()
        {
        }
    }
}
