namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// The presenter of a full circle fan chart view.
    /// </summary>
    public class BasicFanChartViewPresenter : BasicGraphChartViewPresenter
    {
        public BasicFanChartViewPresenter()
            : base()
        {
        }
    }
}
