/*
 * Two-step work run under a progress dialog: a preparation step, then cancellable work that
 * reports progress through a context.
 */
using System.Threading;

namespace FTM.UI.PublishModule.ReportsWPF.ProgressUI
{
    internal interface IProgressDialogWorkContext
    {
        void UpdateProgress(double progress);
    }

    internal interface IProgressDialogCallbacks
    {
        bool PrepareWorkWithProgress();

        bool PerformWorkWithProgress(CancellationToken token, IProgressDialogWorkContext context);
    }
}
