/*
 * Passes instrumentation events on to a set of tracers, at most one per concrete tracer type, each
 * created when its type is first switched on. The constructor decodes two embedded configurations
 * with SecureUtils.UnPrivatizeSMK; each is a JSON map from event id to a list of place names. When
 * the diagnostic map is present, it acts as an allow list. TraceEvent forwards an event only if
 * its id is listed and its place is among that id's places, and then only to tracers that are
 * switched on. Flush and Close reach every registered tracer, including ones that are switched
 * off.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Newtonsoft.Json;
using SharedFTMSecure;

namespace FTM.Shared.Instrumentation
{
    public class InstrumentationTracerHost : IInstrumentationTracerHost
    {
        /// <summary>
        /// Keyed by the tracer's own type, so GetTracer&lt;T&gt; and SetTracerOn&lt;T&gt; find only
        /// the instance registered under exactly T, not one registered under a base or interface
        /// type.
        /// </summary>
        private readonly Dictionary<Type, IInstrumentationTracer> _tracers = new Dictionary<Type, IInstrumentationTracer>();
        /// <summary>
        /// Both maps are filled once, in the constructor. Each stays null when its resource is
        /// empty or fails to decode or parse.
        /// </summary>
        private IReadOnlyDictionary<int, IReadOnlyCollection<string>> _instrumentationConfigurationStatistic;
        private IReadOnlyDictionary<int, IReadOnlyCollection<string>> _instrumentationConfigurationDiagnostic;

        /// <summary>
        /// Event ids callers name through the host (Utils.InstrumentationTracer.EventID.X): the
        /// application's launch, backup and crash events go under the App area.
        /// </summary>
        public readonly EventIDs EventID = new EventIDs();

        /// <summary>
        /// Exposes EventId values as plain ints for the int-based TraceEvent overloads.
        /// ThreadProcessShutdownCanceled carries the App id, so configuration filtering treats it
        /// as an App event.
        /// </summary>
        public sealed class EventIDs
        {
            public int ThreadProcessShutdownCanceled => (int)EventId.App;
        }

        public InstrumentationTracerHost()
        {
            LoadConfiguration();
        }

        private void LoadConfiguration()
        {
            var eventConfigurationName = SecureUtils.UnPrivatizeSMK(Properties.Resources.EncryptedInstrumentationConfigurationStatistic);
            if (!string.IsNullOrEmpty(eventConfigurationName))
            {
                try
                {
                    var eventConfiguration = JsonConvert.DeserializeObject<Dictionary<int, string[]>>(eventConfigurationName);
                    if (eventConfiguration != null)
                    {
                        // Each place list becomes a hash set, so duplicate places collapse into
                        // one, and lookups compare case-sensitively.
                        _instrumentationConfigurationStatistic = eventConfiguration.ToDictionary(k => k.Key, w => (IReadOnlyCollection<string>)w.Value.ToHashSet());
                    }
                }
                catch (Exception)
                {
                }
            }

            var eventConfigurationDiagnostic = SecureUtils.UnPrivatizeSMK(Properties.Resources.EncryptedInstrumentationConfigurationDiagnostic);
            if (!string.IsNullOrEmpty(eventConfigurationDiagnostic))
            {
                try
                {
                    var eventConfiguration = JsonConvert.DeserializeObject<Dictionary<int, string[]>>(eventConfigurationDiagnostic);
                    // Any failure here is caught and leaves the diagnostic map null, which turns
                    // filtering off. That includes a JSON null, where ToDictionary throws on the
                    // null dictionary.
                    _instrumentationConfigurationDiagnostic = eventConfiguration.ToDictionary(k => k.Key, w => (IReadOnlyCollection<string>)w.Value.ToHashSet());
                }
                catch (Exception)
                {
                }
            }
        }

        public void Flush()
        {
            foreach (var tracer in _tracers)
            {
                tracer.Value.Flush();
            }
        }

        public void Close()
        {
            foreach (var tracer in _tracers)
            {
                tracer.Value.Close();
            }
        }

        public T GetTracer<T>()
            where T : class, IInstrumentationTracer
        {
            return _tracers.TryGetValue(typeof(T), out var tracer) ? tracer as T : null;
        }

        /// <summary>
        /// True while any tracer is switched on.
        /// </summary>
        public bool InstrumentationOn
        {
            get { return _tracers.Values.Any(t => t.InstrumentationOn); }
        }

        public bool GetTracerOn<T>() where T : class, IInstrumentationTracer
        {
            return GetTracer<T>()?.InstrumentationOn == true;
        }

        /// <summary>
        /// Switching off a type that was never registered does nothing and creates no tracer.
        /// Switching on a new type creates it through its public parameterless constructor
        /// (Activator throws if there is none) and registers it. A tracer that is switched off
        /// stays registered, so later calls only flip its flag.
        /// </summary>
        public void SetTracerOn<T>(bool instrumentationOn) where T : class, IInstrumentationTracer
        {
            var tracer = GetTracer<T>();
            if (tracer == null)
            {
                if (!instrumentationOn)
                {
                    return;
                }

                var tracerType = typeof(T);
                tracer = (T)Activator.CreateInstance(tracerType);
                _tracers[tracerType] = tracer;
            }

            tracer.InstrumentationOn = instrumentationOn;
        }

        /// <summary>
        /// With no diagnostic map, every event passes. Otherwise the event id must be a key in the
        /// map and the place must be in its set. Example: with {5: ["Startup"]}, (5, "Startup")
        /// passes, while (5, "Sync") and (6, "Startup") are dropped.
        /// </summary>
        private bool CheckConfiguration(TraceEventType eventType, int eventId, string place)
        {
            if (_instrumentationConfigurationDiagnostic == null)
            {
                return true;
            }

            if (!_instrumentationConfigurationDiagnostic.TryGetValue(eventId, out var places))
            {
                return false;//if we can't find the event or place we should not measure it
            }

            return places.Contains(place);
        }        

        public void TraceEvent(TraceEventType eventType, int eventId, string place, Dictionary<string, string> extendedData)
        {
            // The filter runs once, before the loop, so an event reaches either every active
            // tracer or none of them.
            if (!CheckConfiguration(eventType, eventId, place))
            {
                return;
            }

            foreach (var tracer in _tracers)
            {
                if (tracer.Value.InstrumentationOn)
                {
                    tracer.Value.TraceEvent(eventType, eventId, place, extendedData);
                }
            }
        }

        public void TraceEvent(TraceEventType eventType, EventId eventId, string place, Dictionary<string, object> extendedData = null)
        {
            // Casts the enum to its int value and binds to the object-dictionary overload; a null
            // extendedData is passed on as null.
            TraceEvent(eventType, (int)eventId, place, extendedData);
        }

        // Callers pass null for no extended data; that binds here rather than to the string overload.
        [System.Runtime.CompilerServices.OverloadResolutionPriority(1)]
        public void TraceEvent(TraceEventType eventType, int eventId, string place, Dictionary<string, object> extendedData = null)
        {
            if (!CheckConfiguration(eventType, eventId, place))
            {
                return;
            }

            foreach (var tracer in _tracers)
            {
                if (tracer.Value.InstrumentationOn)
                {
                    tracer.Value.TraceEvent(eventType, eventId, place, extendedData);
                }
            }
        }
    }
}
