using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows.Forms;

namespace FTM.Tests
{
    /// <summary>
    /// Runs what a worker posts back on the test's own thread, beside the window messages.
    /// </summary>
    internal sealed class QueueContext : SynchronizationContext
    {
        private readonly ConcurrentQueue<Action> _posted = new ConcurrentQueue<Action>();

        public override void Post(SendOrPostCallback d, object state) => _posted.Enqueue(() => d(state));

        public void Run()
        {
            Application.DoEvents();
            while (_posted.TryDequeue(out Action action))
                action();
        }
    }
}
