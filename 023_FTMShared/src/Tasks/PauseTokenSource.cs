/*
 * Keeps pause state as a TaskCompletionSource that is non-null while paused. Waiters receive its
 * Task, and unpausing completes that Task, which releases all of them together.
 */
using System.Threading;
using System.Threading.Tasks;

namespace FTM.Shared.Tasks
{
    public class PauseTokenSource
    {
        internal static readonly Task CompletedTask = Task.FromResult(true);

        private TaskCompletionSource<bool> _paused;

        public bool IsPaused
        {
            get => _paused != null;
            set
            {
                if (value)
                {
                    // Installs a source only when none exists, so pausing twice keeps the same
                    // pending task.
                    Interlocked.CompareExchange(
                        ref _paused, new TaskCompletionSource<bool>(), null);
                }
                else
                {
                    while (true)
                    {
                        var tcs = _paused;
                        if (tcs == null) return;
                        // Retries when another thread swapped _paused after it was read, so each
                        // source is completed only once.
                        if (Interlocked.CompareExchange(ref _paused, null, tcs) == tcs)
                        {
                            tcs.SetResult(true);
                            break;
                        }
                    }
                }
            }
        }

        public PauseToken Token => new PauseToken(this);

        internal Task WaitWhilePausedAsync(CancellationToken cancellationToken)
        {
            // When the waiter's token is canceled, the whole source is unpaused, which releases
            // every waiter and not only this one.
            cancellationToken.Register(Cancel);

            return _paused?.Task ?? CompletedTask;
        }

        private void Cancel()
        {
            IsPaused = false;
        }
    }
}
