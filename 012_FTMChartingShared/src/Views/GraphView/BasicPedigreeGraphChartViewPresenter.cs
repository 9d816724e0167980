namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// The presenter of a pedigree chart view.
    /// </summary>
    public class BasicPedigreeGraphChartViewPresenter : BasicGraphChartViewPresenter
    {
        public BasicPedigreeGraphChartViewPresenter()
            : base()
        {
        }
    }
}
