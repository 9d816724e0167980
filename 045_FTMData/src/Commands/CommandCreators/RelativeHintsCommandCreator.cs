using FTM.Shared.Commands;

namespace FTM.Data.Commands.RelativeHints
{
    /// <summary>
    /// A command open around changes of relative hints (sticky notes). While it is the open
    /// boundary, a hint's deleted flag is recorded as its own undo command.
    /// </summary>
    public interface IRelativeHintsCommand : System.IDisposable
    {
        /// <summary>
        /// The number of hints changed fills the history text.
        /// </summary>
        void UpdateCommand(int count);

        /// <summary>
        /// Drops the command with nothing recorded; a later Dispose does nothing.
        /// </summary>
        void Cancel();
    }
}

namespace FTM.Data.Commands.CommandCreators
{
    using FTM.Data.Commands.RelativeHints;

    /// <summary>
    /// Opens the relative-hint commands (delete, restore, mark done).
    /// </summary>
    public static class RelativeHintsCommandCreator
    {
        public static IRelativeHintsCommand Create<T>() where T : CommandBoundary
        {
            T step = CommandCreatorHelper.Step<T>();
            return new RelativeHintsCommandBoundary(step.Name, step.Notify);
        }

        private class RelativeHintsCommandBoundary : CreatedCommandBoundary, IRelativeHintsCommand
        {
            private bool _cancelled;

            internal RelativeHintsCommandBoundary(string name, bool notify)
                : base(name, null, null, notify)
            {
            }

            public void UpdateCommand(int count)
            {
                Name = string.Format(Name, count);
            }

            void IRelativeHintsCommand.Cancel()
            {
                _cancelled = true;
                Cancel();
            }

            /// <summary>
            /// After Cancel this boundary is off the stack, so there is nothing left to dispose.
            /// </summary>
            void System.IDisposable.Dispose()
            {
                if (!_cancelled)
                    Dispose();
            }
        }
    }
}
