using System;

namespace FTM.Data.CommandDescription
{
    /// <summary>
    /// How the data commands run while a scope is open (a bulk import opens one).
    /// </summary>
    [Flags]
    public enum CommandDescriptionBehavior
    {
        None = 0,
        NeverTrackInUndo = 1,
        AllowNativeQuerying = 2,
        AllowNativeValueEscaping = 4,
        NormalizeStringParameters = 8
    }

    /// <summary>
    /// Sets the behaviour of the data commands on this thread until disposed; scopes nest and the
    /// outer behaviour comes back when an inner scope ends.
    /// </summary>
    public sealed class CommandDescriptionBehaviorScope : IDisposable
    {
        [ThreadStatic]
        private static CommandDescriptionBehavior _current;

        private readonly CommandDescriptionBehavior _previous;
        private bool _disposed;

        public CommandDescriptionBehaviorScope(CommandDescriptionBehavior behavior)
        {
            _previous = _current;
            _current = behavior;
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                _current = _previous;
                _disposed = true;
            }
        }
    }
}
