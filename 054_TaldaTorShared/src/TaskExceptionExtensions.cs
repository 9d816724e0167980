using System.Threading;
using System.Threading.Tasks;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Lets a task's failure go unreported: the exception is read once the task faults, so it never
    /// surfaces as an unobserved task exception. The task itself is handed back unchanged, so
    /// callers still chain continuations on its outcome.
    /// </summary>
    public static class TaskExceptionExtensions
    {
        public static Task IgnoreExceptions(this Task task)
        {
            task.ContinueWith(t => { var ignored = t.Exception; },
                CancellationToken.None,
                TaskContinuationOptions.ExecuteSynchronously | TaskContinuationOptions.OnlyOnFaulted,
                TaskScheduler.Default);
            return task;
        }

        public static Task<T> IgnoreExceptions<T>(this Task<T> task)
        {
            return (Task<T>)((Task)task).IgnoreExceptions();
        }

        /// <summary>
        /// Starts nothing and waits for nothing: the task runs on, and its failure is ignored.
        /// </summary>
        public static void Forget(this Task task)
        {
            task.IgnoreExceptions();
        }
    }
}
