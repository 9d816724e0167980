/*
 * Provides one trace source named after this class's namespace.
 */
using System.Diagnostics;
using System.Reflection;

namespace FTM.Data.DB
{
    internal static class TraceSources
    {
        public static readonly TraceSource Default = new TraceSource(MethodBase.GetCurrentMethod().DeclaringType.Namespace);
    }
}
