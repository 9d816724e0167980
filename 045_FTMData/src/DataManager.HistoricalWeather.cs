using TaldaTor.Shared.HistoricalWeather;

namespace FTM.Data
{
    public sealed partial class DataManager
    {
        /// <summary>
        /// Set by the tree-vault controller when the tree opens.
        /// </summary>
        public IHistoricalWeatherManager HistoricalWeather { get; set; }
    }
}
