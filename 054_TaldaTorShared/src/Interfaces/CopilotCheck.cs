namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// How long after the first alert the assistant checks again (a setting). TwoDays, the stored
    /// default, is Hours_48.
    /// </summary>
    public enum CopilotFirstCheckPeriod
    {
        Hours_48,
        Days_7,
        TwoDays = Hours_48
    }

    /// <summary>
    /// How often the assistant alerts after that (a setting). None, the stored default, is
    /// NoAlerts.
    /// </summary>
    public enum CopilotCheckInterval
    {
        NoAlerts,
        Days_14,
        Days_180,
        None = NoAlerts
    }
}
