/*
 * Named trace source used for this module's diagnostic output.
 */
using System.Diagnostics;

namespace FTM.UI.PlanModule
{
    static class TraceSources
    {
        public static readonly TraceSource Default = new TraceSource("FTM.UI.PlanModule");
    }
}
