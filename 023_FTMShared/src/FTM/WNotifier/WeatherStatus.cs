namespace FTM.WNotifier
{
    /// <summary>
    /// The online service's status ("sync weather"). Callers of different versions name the
    /// same unknown state in two spellings.
    /// </summary>
    public enum WeatherStatus
    {
        unknown = 0,
        Unknown = unknown,
        Good,
        Healthy,
        Fine,
        Overcast,
        ExtremeOdd,
        Thunderstorm,
    }
}
