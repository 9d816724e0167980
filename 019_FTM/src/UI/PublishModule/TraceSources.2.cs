/*
 * Exposes one shared TraceSource named after the publish module.
 */
using System.Diagnostics;

namespace FTM.UI.PublishModule
{
    static class TraceSources
    {
        public static readonly TraceSource Default = new TraceSource("FTM.UI.PublishModule");
    }
}
