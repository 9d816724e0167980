using System.Threading.Tasks;

namespace TaldaTor.Shared.HistoricalWeather
{
    /// <summary>
    /// The historical weather of a fact's date and place, a service of the cloud account.
    /// </summary>
    public interface IHistoricalWeatherManager
    {
        /// <summary>
        /// Whether the weather can be asked for now (a signed-in account whose subscription is in
        /// force, online).
        /// </summary>
        bool IsEnabled { get; }

        /// <summary>
        /// Tries to make the weather available, telling the user what stands in the way; true when
        /// it is.
        /// </summary>
        Task<bool> TryEnable();

        /// <summary>
        /// The program's connection manager (an FTM.Connectivity.IConnectionManager), once it is
        /// registered.
        /// </summary>
        void SetConnectionManager(object connectionManager);
    }
}
