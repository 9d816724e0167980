namespace FTM.UI.PublishModule.Models.ChartOptions
{
    /// <summary>
    /// Where a chart's page numbers print: at the bottom of the page or at the top.
    /// </summary>
    public enum PageNumberLocation
    {
        Bottom,
        Top
    }
}
