namespace FTM.UI.PublishModule
{
    /// <summary>
    /// Event ids of the module's instrumentation traces (the navigation events of the Publish
    /// workspace). The plan module traces its navigation under id 0 as well.
    /// </summary>
    public static class MyLogTraceID
    {
        public enum MyCategoryIDTrace
        {
            LOG_TRACE_INFO_UI = 0
        }
    }
}
