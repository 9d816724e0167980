// Stand-in for the smart-client library's PublishBehavior (Microsoft.Practices.SmartClient.Library):
// for the time it is in use, the data-change events the shell raises go out from its sender, in its
// WorkItem and scope; one without a scope keeps them from going out at all. Written from the callers.
using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace Microsoft.Practices.SmartClient.Library
{
    /// <summary>
    /// How the data-change events raised while it is current are published. Behaviors nest per
    /// thread: disposing one makes the one it hid current again.
    /// </summary>
    public class PublishBehavior : IDisposable
    {
        [ThreadStatic]
        private static PublishBehavior s_current;

        private readonly PublishBehavior _outer;
        private bool _disposed;

        /// <summary>Nothing is published while it is current.</summary>
        public PublishBehavior()
            : this(null, null, null)
        {
        }

        public PublishBehavior(object sender)
            : this(sender, null, PublicationScope.Global)
        {
        }

        public PublishBehavior(object sender, WorkItem workItem)
            : this(sender, workItem, PublicationScope.Global)
        {
        }

        /// <summary>A null scope keeps the events from being published.</summary>
        public PublishBehavior(object sender, WorkItem workItem, PublicationScope? scope)
        {
            Sender = sender;
            WorkItem = workItem;
            Scope = scope;
            _outer = s_current;
            s_current = this;
        }

        /// <summary>The behavior in use on this thread, or null.</summary>
        public static PublishBehavior Current => s_current;

        public object Sender { get; }

        public WorkItem WorkItem { get; }

        public PublicationScope? Scope { get; }

        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            if (s_current == this)
                s_current = _outer;
        }
    }
}
