namespace FTM.Charting.Shared.Views.GraphView
{
    /// <summary>
    /// Makes the views of a graph chart in a book; the publish module's factory sets the page
    /// template rectangle itself.
    /// </summary>
    public class BasicGraphChartBookViewFactoryEx : BasicGraphChartBookViewFactory
    {
        protected BasicGraphChartBookViewFactoryEx()
        {
        }
    }
}
