namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// The presenter of a pedigree chart of a book view.
    /// </summary>
    public class BasicPedigreeGraphChartBookViewPresenter : BasicGraphChartViewPresenter
    {
        public BasicPedigreeGraphChartBookViewPresenter()
            : base()
        {
        }
    }
}
