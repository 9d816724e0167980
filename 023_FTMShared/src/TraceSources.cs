/*
 * Provides one shared TraceSource named "FTM.Shared" for this assembly's diagnostic output.
 */
using System.Diagnostics;

namespace FTM.Shared {
    internal static class TraceSources {

        public static readonly TraceSource Default = new TraceSource("FTM.Shared");

	}
}
