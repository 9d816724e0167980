using System;

namespace FTM.WNotifier
{
    /// <summary>
    /// The service that follows the online service's status for the main window and sync.
    /// </summary>
    public interface IWNotifyManager
    {
        WeatherStatus? CurrentWeatherStatus { get; }

        /// <summary>
        /// Status, status page address, status page HTML, and whether the local clock is off.
        /// </summary>
        Tuple<WeatherStatus, string, string, bool> GetCurrentWeatherStatus();

        void CloseWNotifyManager();
    }
}
