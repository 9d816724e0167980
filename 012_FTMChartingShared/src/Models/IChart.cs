namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// A chart view the meta chart can tell to rebuild itself.
    /// </summary>
    public interface IChart
    {
        void ChartChanged(ReloadFlag reloadFlag);
    }
}
