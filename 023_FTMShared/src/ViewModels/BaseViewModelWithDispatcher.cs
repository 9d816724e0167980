/*
 * Lets view models run code on the dispatcher of the thread that constructed them. Execute blocks
 * the caller until the work is done, while the ExecuteTask forms return a task. Each one runs the
 * delegate inline when already on that thread and otherwise queues it at DataBind priority.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace FTM.Shared.ViewModels
{
    public class BaseViewModelWithDispatcher : ViewModelBase
    {
        protected BaseViewModelWithDispatcher()
        {
            // Captures the constructing thread's dispatcher, so the instance must be created on
            // the UI thread for these calls to reach it.
            Dispatcher = Dispatcher.CurrentDispatcher;
        }

        private Dispatcher Dispatcher { get; }

        protected void Execute(Action action)
        {
            if (Dispatcher.CheckAccess())
            {
                action();
                return;
            }

            Dispatcher.Invoke(DispatcherPriority.DataBind, action);
        }

        protected Task ExecuteTask(Action action, CancellationToken cancellationToken = default)
        {
            // A token that is already cancelled throws here synchronously, before anything is
            // queued.
            cancellationToken.ThrowIfCancellationRequested();

            if (Dispatcher.CheckAccess())
            {
                action();
                return Task.CompletedTask;
            }

            return Dispatcher.InvokeAsync(action, DispatcherPriority.DataBind, cancellationToken).Task;
        }

        protected Task<T> ExecuteTask<T>(Func<T> func)
        {
            if (Dispatcher.CheckAccess())
            {
                // On the owning thread func runs at once, so an exception from it is thrown
                // directly instead of being stored in the task.
                return Task.FromResult(func());
            }

            return Dispatcher.InvokeAsync(func, DispatcherPriority.DataBind).Task;
        }
    }
}
