namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// The presenter of a descendant chart view.
    /// </summary>
    public class BasicDescendantChartViewPresenter : BasicGraphChartViewPresenter
    {
        public BasicDescendantChartViewPresenter()
            : base()
        {
        }
    }
}
