namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// The presenter of a all-in-one chart view.
    /// </summary>
    public class BasicAllInOneChartViewPresenter : BasicGraphChartViewPresenter
    {
        public BasicAllInOneChartViewPresenter()
            : base()
        {
        }
    }
}
