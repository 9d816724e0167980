namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// The presenter of a text box put anywhere on a chart.
    /// </summary>
    public class BasicTextAnywhereViewPresenter
    {
    }
}
