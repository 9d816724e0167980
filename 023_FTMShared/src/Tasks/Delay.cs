/*
 * Wraps Task.Delay so that each new start cancels the wait begun before it. The latest delay task
 * is kept in CurrentTask and its length in Value, which later restarts reuse. A caller's
 * cancellable token is linked in, so either that token or the next StartNew call ends the wait.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace FTM.Shared.Tasks
{
    public class Delay
    {
        private CancellationTokenSource _cancelTokenSource;

        public Delay(int millisecondsDelay)
            : this(TimeSpan.FromMilliseconds(millisecondsDelay))
        {
        }

        public Task CurrentTask { get; private set; } = System.Threading.Tasks.Task.CompletedTask;

        public Delay(TimeSpan value)
        {
            Value = value;
        }

        public TimeSpan Value { get; private set; }

        public Task StartNew(CancellationToken cancel = default(CancellationToken))
        {
            return StartNew(Value, cancel);
        }

        public Task StartNew(int millisecondsDelay, CancellationToken cancel = default(CancellationToken))
        {
            return StartNew(TimeSpan.FromMilliseconds(millisecondsDelay), cancel);
        }

        public Task StartNew(TimeSpan delay, CancellationToken cancel = default(CancellationToken))
        {
            // An earlier delay task that is still running ends as canceled here, so only the
            // newest wait can finish normally.
            _cancelTokenSource?.Cancel();

            _cancelTokenSource = new CancellationTokenSource();
            Value = delay;

            CancellationTokenSource linkedToken = cancel.CanBeCanceled ? CancellationTokenSource.CreateLinkedTokenSource(_cancelTokenSource.Token, cancel) : _cancelTokenSource;

            CurrentTask = Task.Delay(Value, linkedToken.Token);

            return CurrentTask;
        }
    }
}
