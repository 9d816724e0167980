namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// The presenter of a half circle fan chart view.
    /// </summary>
    public class BasicFan180ChartViewPresenter : BasicGraphChartViewPresenter
    {
        public BasicFan180ChartViewPresenter()
            : base()
        {
        }
    }
}
