using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Threading;

namespace FTM.Shared
{
    /// <summary>
    /// Subscribes handlers to an event of a source by name without the source keeping the
    /// handlers' owners alive. Handlers whose owner was collected are dropped by a cleanup that runs
    /// on the UI thread; the cleanup can be held off while many objects are being built.
    /// </summary>
    public static class WeakEventManagerHelper
    {
        private static readonly ConditionalWeakTable<object, Dictionary<string, Listener>> _listeners = new ConditionalWeakTable<object, Dictionary<string, Listener>>();
        private static readonly List<WeakReference<Listener>> _allListeners = new List<WeakReference<Listener>>();
        private static readonly object _lock = new object();
        private static int _uiThreadId;
        private static Dispatcher _dispatcher;
        private static volatile bool _cleanupDisabled;
        private static bool _cleanupScheduled;

        /// <summary>
        /// While set, handlers are neither added nor removed (used while a temporary copy of the
        /// tree is read, whose objects need no notifications).
        /// </summary>
        public static bool IsDisabled { get; set; }

        public static bool IsCleanupDisable => _cleanupDisabled;

        /// <summary>
        /// Tells the helper the UI thread, on which the cleanup runs.
        /// </summary>
        public static void Initialize(int uiThreadId, Dispatcher dispatcher)
        {
            _uiThreadId = uiThreadId;
            _dispatcher = dispatcher;
        }

        public static void DisableCleanup(bool disable)
        {
            _cleanupDisabled = disable;
            if (!disable)
                ScheduleCleanup();
        }

        public static void AddHandler<TSource, TEventArgs>(TSource source, string eventName, EventHandler<TEventArgs> handler)
        {
            if (IsDisabled || source == null || handler == null)
                return;
            Listener listener;
            lock (_lock)
            {
                var byName = _listeners.GetOrCreateValue(source);
                if (!byName.TryGetValue(eventName, out listener))
                {
                    listener = new Listener(source, typeof(TSource), eventName, typeof(TEventArgs));
                    byName.Add(eventName, listener);
                    _allListeners.Add(new WeakReference<Listener>(listener));
                }
            }
            listener.Add(handler);
            ScheduleCleanup();
        }

        public static void RemoveHandler<TSource, TEventArgs>(TSource source, string eventName, EventHandler<TEventArgs> handler)
        {
            if (IsDisabled || source == null || handler == null)
                return;
            Listener listener = null;
            lock (_lock)
            {
                Dictionary<string, Listener> byName;
                if (_listeners.TryGetValue(source, out byName))
                    byName.TryGetValue(eventName, out listener);
            }
            listener?.Remove(handler);
        }

        private static void ScheduleCleanup()
        {
            if (_cleanupDisabled)
                return;
            lock (_lock)
            {
                if (_cleanupScheduled)
                    return;
                _cleanupScheduled = true;
            }
            var dispatcher = _dispatcher;
            if (dispatcher != null && System.Threading.Thread.CurrentThread.ManagedThreadId != _uiThreadId)
                dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(Cleanup));
            else
                Cleanup();
        }

        private static void Cleanup()
        {
            lock (_lock)
                _cleanupScheduled = false;
            if (_cleanupDisabled)
                return;
            List<Listener> live = new List<Listener>();
            lock (_lock)
            {
                _allListeners.RemoveAll(w =>
                {
                    Listener l;
                    if (!w.TryGetTarget(out l))
                        return true;
                    live.Add(l);
                    return false;
                });
            }
            foreach (var l in live)
                l.Purge();
        }

        /// <summary>
        /// The one subscriber of one event of one source; it passes the event on to the handlers
        /// whose owners are still alive.
        /// </summary>
        private class Listener
        {
            private readonly List<KeyValuePair<WeakReference, MethodInfo>> _handlers = new List<KeyValuePair<WeakReference, MethodInfo>>();
            private readonly List<Delegate> _staticHandlers = new List<Delegate>();

            public Listener(object source, Type sourceType, string eventName, Type argsType)
            {
                EventInfo ev = sourceType.GetEvent(eventName) ?? source.GetType().GetEvent(eventName);
                if (ev == null)
                    throw new ArgumentException("No event " + eventName + " on " + sourceType.FullName, nameof(eventName));
                MethodInfo onEvent = typeof(Listener).GetMethod(nameof(OnEvent), BindingFlags.Instance | BindingFlags.NonPublic).MakeGenericMethod(argsType);
                ev.AddEventHandler(source, Delegate.CreateDelegate(ev.EventHandlerType, this, onEvent));
            }

            public void Add(Delegate handler)
            {
                lock (_handlers)
                {
                    if (handler.Target == null)
                        _staticHandlers.Add(handler);
                    else
                        _handlers.Add(new KeyValuePair<WeakReference, MethodInfo>(new WeakReference(handler.Target), handler.Method));
                }
            }

            public void Remove(Delegate handler)
            {
                lock (_handlers)
                {
                    if (handler.Target == null)
                    {
                        _staticHandlers.Remove(handler);
                        return;
                    }
                    int i = _handlers.FindIndex(h => h.Value == handler.Method && ReferenceEquals(h.Key.Target, handler.Target));
                    if (i >= 0)
                        _handlers.RemoveAt(i);
                }
            }

            public void Purge()
            {
                lock (_handlers)
                    _handlers.RemoveAll(h => !h.Key.IsAlive);
            }

            private void OnEvent<TEventArgs>(object sender, TEventArgs e)
            {
                var calls = new List<KeyValuePair<object, MethodInfo>>();
                List<Delegate> statics;
                lock (_handlers)
                {
                    foreach (var h in _handlers)
                    {
                        object target = h.Key.Target;
                        if (target != null)
                            calls.Add(new KeyValuePair<object, MethodInfo>(target, h.Value));
                    }
                    statics = new List<Delegate>(_staticHandlers);
                }
                foreach (var call in calls)
                    ((EventHandler<TEventArgs>)Delegate.CreateDelegate(typeof(EventHandler<TEventArgs>), call.Key, call.Value))(sender, e);
                foreach (var s in statics)
                    ((EventHandler<TEventArgs>)s)(sender, e);
            }
        }
    }
}
