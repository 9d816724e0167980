/*
 * Provides one shared trace source named after the publish module.
 */
using System.Diagnostics;

namespace FTM.UI.PublishModule
{
    internal static class TraceSources
    {
        public static readonly TraceSource Default = new TraceSource("FTM.UI.PublishModule");
    }
}
