using System;

namespace FTM.WNotifier
{
    /// <summary>
    /// Published on the "WeatherStatusChanged" topic when the service status changes.
    /// </summary>
    public class WeatherStateChangedEventArgs : EventArgs
    {
        public WeatherStateChangedEventArgs(WeatherStatus oldState, WeatherStatus currentState)
        {
            OldState = oldState;
            CurrentState = currentState;
        }

        public WeatherStatus OldState { get; }

        public WeatherStatus CurrentState { get; }
    }
}
