// Stand-in for the event broker of the composite UI application block
// (Microsoft.Practices.CompositeUI.EventBroker): topics joining [EventPublication] events to
// [EventSubscription] methods, with publication scopes and thread options. Written from the callers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    public enum ThreadOption
    {
        /// <summary>The handler runs on the thread that fires the topic.</summary>
        Publisher,
        /// <summary>The handler runs on a thread-pool thread.</summary>
        Background,
        /// <summary>The handler runs on the UI thread (the call waits for it, as Control.Invoke does).</summary>
        UserInterface,
        Caller = Publisher,
        BackgroundThread = Background,
        Main = UserInterface,
    }

    public enum PublicationScope
    {
        /// <summary>Every subscriber hears the firing.</summary>
        Global,
        /// <summary>Only subscribers of the publisher's WorkItem hear it.</summary>
        WorkItem,
        /// <summary>Subscribers of the publisher's WorkItem and of its descendants hear it.</summary>
        Descendants,
    }

    [AttributeUsage(AttributeTargets.Event, AllowMultiple = true)]
    public class EventPublicationAttribute : Attribute
    {
        public EventPublicationAttribute(string topicName)
            : this(topicName, PublicationScope.Global)
        {
        }

        public EventPublicationAttribute(string topicName, PublicationScope scope)
        {
            Topic = topicName;
            Scope = scope;
        }

        public string Topic { get; }
        public PublicationScope Scope { get; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class EventSubscriptionAttribute : Attribute
    {
        public EventSubscriptionAttribute(string topicName)
            : this(topicName, ThreadOption.Publisher)
        {
        }

        public EventSubscriptionAttribute(string topicName, ThreadOption threadOption)
        {
            Topic = topicName;
            Thread = threadOption;
        }

        public string Topic { get; }

        public ThreadOption Thread { get; set; }

        /// <summary>Same as Thread.</summary>
        public ThreadOption ThreadOption
        {
            get { return Thread; }
            set { Thread = value; }
        }
    }

    /// <summary>A named topic: firing it calls the subscriptions that the scope reaches.</summary>
    public class EventTopic
    {
        static SynchronizationContext _uiContext;
        static Thread _uiThread;

        readonly List<Subscription> _subscriptions = new List<Subscription>();

        public EventTopic(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>Remembers the UI thread's context (the application calls this once its shell exists).</summary>
        internal static void CaptureUIContext()
        {
            if (SynchronizationContext.Current is WindowsFormsSynchronizationContext ctx)
            {
                _uiContext = ctx;
                _uiThread = Thread.CurrentThread;
            }
        }

        public void AddSubscription(object subscriber, string handlerMethodName, WorkItem workItem, ThreadOption threadOption)
        {
            AddSubscription(subscriber, FindMethod(subscriber, handlerMethodName), workItem, threadOption);
        }

        public void AddSubscription(object subscriber, string handlerMethodName, Type[] parameterTypes, WorkItem workItem, ThreadOption threadOption)
        {
            MethodInfo method = subscriber.GetType().GetMethod(handlerMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, parameterTypes, null)
                ?? throw new ArgumentException("No method " + handlerMethodName + " on " + subscriber.GetType().FullName);
            AddSubscription(subscriber, method, workItem, threadOption);
        }

        internal void AddSubscription(object subscriber, MethodInfo method, WorkItem workItem, ThreadOption threadOption)
        {
            lock (_subscriptions)
                _subscriptions.Add(new Subscription(subscriber, method, workItem, threadOption));
        }

        public void RemoveSubscription(object subscriber, string handlerMethodName)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => !s.IsAlive || (ReferenceEquals(s.Subscriber, subscriber) && s.Method.Name == handlerMethodName));
        }

        internal void RemoveSubscription(object subscriber, MethodInfo method)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => !s.IsAlive || (ReferenceEquals(s.Subscriber, subscriber) && s.Method == method));
        }

        public bool ContainsSubscription(object subscriber, string handlerMethodName)
        {
            lock (_subscriptions)
                return _subscriptions.Any(s => ReferenceEquals(s.Subscriber, subscriber) && s.Method.Name == handlerMethodName);
        }

        static MethodInfo FindMethod(object subscriber, string name)
        {
            for (Type t = subscriber.GetType(); t != null; t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
                if (m != null)
                    return m;
            }
            throw new ArgumentException("No method " + name + " on " + subscriber.GetType().FullName);
        }

        public void Fire(object sender, EventArgs e, WorkItem workItem, PublicationScope scope)
        {
            FireObject(sender, e, workItem, scope);
        }

        /// <summary>
        /// Calls every live subscription the scope reaches, each on its thread. An exception from a
        /// handler run on the firing or UI thread is rethrown after all handlers have run.
        /// </summary>
        internal void FireObject(object sender, object e, WorkItem workItem, PublicationScope scope)
        {
            Subscription[] targets;
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => !s.IsAlive);
                targets = _subscriptions.ToArray();
            }
            Exception first = null;
            foreach (Subscription s in targets)
            {
                if (!InScope(s.WorkItem, workItem, scope))
                    continue;
                try
                {
                    s.Invoke(sender, e);
                }
                catch (Exception ex)
                {
                    if (first == null)
                        first = ex;
                }
            }
            if (first != null)
                ExceptionDispatchInfo.Capture(first).Throw();
        }

        static bool InScope(WorkItem subscriberWorkItem, WorkItem publisherWorkItem, PublicationScope scope)
        {
            switch (scope)
            {
                case PublicationScope.WorkItem:
                    return publisherWorkItem == null || ReferenceEquals(subscriberWorkItem, publisherWorkItem);
                case PublicationScope.Descendants:
                    if (publisherWorkItem == null)
                        return true;
                    for (WorkItem w = subscriberWorkItem; w != null; w = w.Parent)
                        if (ReferenceEquals(w, publisherWorkItem))
                            return true;
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>A delegate of the event's type that fires this topic.</summary>
        internal Delegate CreatePublisherHandler(Type delegateType, object publisher, WorkItem workItem, PublicationScope scope)
        {
            ParameterExpression[] ps = delegateType.GetMethod("Invoke").GetParameters()
                .Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Expression sender = ps.Length > 0 ? (Expression)Expression.Convert(ps[0], typeof(object)) : Expression.Constant(publisher);
            Expression args = ps.Length > 1 ? (Expression)Expression.Convert(ps[1], typeof(object)) : Expression.Constant(EventArgs.Empty, typeof(object));
            MethodInfo fire = typeof(EventTopic).GetMethod(nameof(FireObject), BindingFlags.Instance | BindingFlags.NonPublic);
            Expression body = Expression.Call(Expression.Constant(this), fire, sender, args,
                Expression.Constant(workItem, typeof(WorkItem)), Expression.Constant(scope));
            return Expression.Lambda(delegateType, body, ps).Compile();
        }

        sealed class Subscription
        {
            readonly WeakReference _subscriber;
            readonly bool _static;
            readonly SynchronizationContext _context;
            readonly Thread _contextThread;

            public Subscription(object subscriber, MethodInfo method, WorkItem workItem, ThreadOption option)
            {
                _subscriber = new WeakReference(subscriber);
                _static = method.IsStatic;
                Method = method;
                WorkItem = workItem;
                Option = option;
                if (SynchronizationContext.Current is WindowsFormsSynchronizationContext ctx)
                {
                    _context = ctx;
                    _contextThread = Thread.CurrentThread;
                }
            }

            public MethodInfo Method { get; }
            public WorkItem WorkItem { get; }
            public ThreadOption Option { get; }
            public object Subscriber => _subscriber.Target;
            public bool IsAlive => _static || _subscriber.IsAlive;

            public void Invoke(object sender, object e)
            {
                object target = _subscriber.Target;
                if (target == null && !_static)
                    return;
                switch (Option)
                {
                    case ThreadOption.Background:
                        ThreadPool.QueueUserWorkItem(_ =>
                        {
                            try { Call(target, sender, e); }
                            catch (Exception ex) { System.Diagnostics.Trace.TraceError(ex.ToString()); }
                        });
                        break;
                    case ThreadOption.UserInterface:
                        SynchronizationContext ctx = _context ?? _uiContext;
                        Thread thread = _context != null ? _contextThread : _uiThread;
                        // With no UI thread left to hand the call to, it runs on the caller's thread.
                        if (ctx == null || thread == Thread.CurrentThread || !thread.IsAlive)
                            Call(target, sender, e);
                        else
                        {
                            Exception error = null;
                            ctx.Send(_ =>
                            {
                                try { Call(target, sender, e); }
                                catch (Exception ex) { error = ex; }
                            }, null);
                            if (error != null)
                                ExceptionDispatchInfo.Capture(error).Throw();
                        }
                        break;
                    default:
                        Call(target, sender, e);
                        break;
                }
            }

            void Call(object target, object sender, object e)
            {
                int count = Method.GetParameters().Length;
                object[] args = count == 2 ? new[] { sender, e } : count == 1 ? new[] { e } : new object[0];
                try
                {
                    Method.Invoke(target, args);
                }
                catch (TargetInvocationException ex) when (ex.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
            }
        }
    }
}
