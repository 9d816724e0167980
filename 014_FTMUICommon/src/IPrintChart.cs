namespace FTM.UI.Common
{
    /// <summary>
    /// A view that hosts charts.
    /// </summary>
    public interface IPrintChart
    {
    }
}
