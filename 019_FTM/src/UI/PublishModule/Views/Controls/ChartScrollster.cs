namespace FTM.UI.PublishModule.Views.Controls
{
    /// <summary>
    /// The scrolling control a chart is shown in (the chart layout dialog's preview; the publish
    /// view's page control builds on it).
    /// </summary>
    public class ChartScrollster : Scrollster
    {
    }
}
