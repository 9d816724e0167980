// Stand-in for the Enterprise Library logging block (Microsoft.Practices.EnterpriseLibrary.Logging):
// log entries written to the System.Diagnostics trace listeners. Written from the callers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogEntry
    {
        public string Message { get; set; }
        public string Title { get; set; }
        public TraceEventType Severity { get; set; } = TraceEventType.Information;
        public int Priority { get; set; } = -1;
        public int EventId { get; set; }
        public DateTime TimeStamp { get; set; } = DateTime.UtcNow;
        public ICollection<string> Categories { get; } = new List<string>();
        public IDictionary<string, object> ExtendedProperties { get; } = new Dictionary<string, object>();

        public override string ToString()
        {
            string extra = string.Join(", ", ExtendedProperties.Select(p => p.Key + "=" + p.Value));
            return $"{TimeStamp:o} [{string.Join(",", Categories)}] {Severity} {EventId} {Message} {extra}".TrimEnd();
        }
    }

    /// <summary>Writes entries to the trace listeners.</summary>
    public static class Logger
    {
        /// <summary>True when a trace listener would receive the entry.</summary>
        public static bool ShouldLog(LogEntry entry)
        {
            return Trace.Listeners.Count > 0;
        }

        public static void Write(LogEntry entry)
        {
            if (entry == null || !ShouldLog(entry))
                return;
            Trace.WriteLine(entry.ToString(), entry.Categories.FirstOrDefault());
        }
    }
}
