/*
 * A base tracer writes events with a TraceEventType, an int or EventId id, a place string and
 * extra data, and can be flushed and closed; a derived tracer adds an on/off switch; and a host
 * hands out tracers by type and sets or reads that switch.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace FTM.Shared.Instrumentation
{
    public interface IInstrumentationTracer : IInstrumentationTracerBase
    {
        bool InstrumentationOn { get; set; }
    }

    public interface IInstrumentationTracerBase
    {
        void Close();
        void Flush();

        void TraceEvent(TraceEventType eventType, int eventId, string place, Dictionary<string, string> extendedData);
        void TraceEvent(TraceEventType eventType, EventId eventId, string place, Dictionary<string, object> extendedData = null);
        /// <summary>
        /// With an int id, passing a bare null as the fourth argument matches both int overloads,
        /// so the call is ambiguous and is rejected at build; leave the argument out or cast the
        /// null.
        /// </summary>
        void TraceEvent(TraceEventType eventType, int eventId, string place, Dictionary<string, object> extendedData = null);
    }

    public interface IInstrumentationTracerHost
    {
        T GetTracer<T>() where T : class, IInstrumentationTracer;
        void SetTracerOn<T>(bool instrumentationOn) where T : class, IInstrumentationTracer;
        bool GetTracerOn<T>() where T : class, IInstrumentationTracer;
    }
}
