using System.Diagnostics;

namespace FTM.UI.MediaModule
{
    internal static class TraceSources
    {
        /// <summary>
        /// Listeners and switch level come from the config source named FTM.UI.MediaModule.
        /// </summary>
        public static readonly TraceSource Default = new TraceSource("FTM.UI.MediaModule");
    }
}
