using System;
using System.Threading.Tasks;

namespace FTM.Shared.Tasks
{
    /// <summary>
    /// Chains actions so each one starts only after the previous one finishes.
    /// </summary>
    public class OneByOneTaskContinuation
    {
        private Task _lastTask;
        private object _syncObj;

        public OneByOneTaskContinuation(Task initTask = null)
        {
            _lastTask = initTask ?? Task.CompletedTask;
            _syncObj = new object();
        }

        /// <summary>
        /// Runs synchronously Action within Task when task previous is completed.
        /// </summary>
        /// <returns>Started Task</returns>
        public Task Continue(Action action)
        {
            // The lock keeps reading and replacing _lastTask atomic, so two callers never chain
            // onto the same task.
            lock (_syncObj)
            {
                // ContinueWith runs even when the previous task faulted or was canceled, so one
                // failure does not stop the queue. The exception stays in the returned task.
                var task = _lastTask.ContinueWith(_ => action());

                _lastTask = task;
                return task;
            }
        }

        /// <summary>
        /// Runs Action within Task when task previous is completed.
        /// </summary>
        /// <param name="action">Delegate returns the task that will execute after delegate</param>
        /// <returns>Started Task</returns>
        public Task Continue(Func<Task> action)
        {
            lock (_syncObj)
            {
                // Unwrap makes the next action wait for the returned task to finish, not merely to
                // be created.
                Task unwraped = _lastTask.ContinueWith(_ => action()).Unwrap();

                _lastTask = unwraped;
                return _lastTask;
            }
        }

        /// <summary>
        /// Runs synchronously Action within Task when task previous is finished.
        /// </summary>
        /// <param name="action">Delegate with action to be executed</param>
        /// <returns>Started Task or last task</returns>
        public Task ExecuteOrCurrent(Action action)
        {
            lock (_syncObj)
            {
                // While a task is still running, the action is dropped and the running task is
                // returned.
                if (_lastTask.IsCompleted || _lastTask.IsCanceled || _lastTask.IsFaulted)
                    return Continue(action);

                return _lastTask;
            }
        }

        /// <summary>
        /// Runs Action within Task when task previous is finished.
        /// </summary>
        /// <param name="action">Delegate returns the task</param>
        /// <returns>Started Task or last task</returns>
        public Task ExecuteOrCurrent(Func<Task> action)
        {
            lock (_syncObj)
            {
                if (_lastTask.IsCompleted || _lastTask.IsCanceled || _lastTask.IsFaulted)
                    return Continue(action);

                return _lastTask;
            }
        }
    }
}
