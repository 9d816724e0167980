namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// The presenter of a extended family chart view.
    /// </summary>
    public class BasicExtendedFamilyChartViewPresenter : BasicGraphChartViewPresenter
    {
        public BasicExtendedFamilyChartViewPresenter()
            : base()
        {
        }
    }
}
