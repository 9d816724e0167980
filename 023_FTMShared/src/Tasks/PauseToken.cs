/*
 * Read-only handle on a PauseTokenSource; a default token has no source, reports not paused, and
 * its wait completes at once.
 */
using System.Threading;
using System.Threading.Tasks;

namespace FTM.Shared.Tasks
{
    public struct PauseToken
    {
        private readonly PauseTokenSource _source;

        internal PauseToken(PauseTokenSource source)
        {
            _source = source;
        }

        public bool IsPaused => _source != null && _source.IsPaused;

        public Task WaitWhilePausedAsync(CancellationToken cancellationToken)
        {
            // Pause state is read first, so a wait started while unpaused completes at once.
            return IsPaused
                ? _source.WaitWhilePausedAsync(cancellationToken)
                : PauseTokenSource.CompletedTask;
        }
    }
}
