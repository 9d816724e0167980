/*
 * Runs an action under a title, handing it a progress reporter and a cancellation token, and
 * returns a bool; it can optionally alert the user on failure.
 */
using System;
using System.Threading;

namespace FTM.Shared.Commands
{
    public interface IRunWithProgressContext
    {
        IProgress<double> Progress { get; }
        CancellationToken CancellationToken { get; }
    }

    public interface IRunWithProgressService
    {
        bool RunWithProgress(Action<IRunWithProgressContext> actionToExecute, string actionTitle, bool showAlertOnFail);
    }
}
