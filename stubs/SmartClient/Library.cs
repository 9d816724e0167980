// Stand-in for the smart-client library on the composite UI application block
// (Microsoft.Practices.SmartClient.Library): the smart-client application, WorkItem controllers,
// controlled WorkItems, presenters, volatile state and the WorkItem activation service.
// Written from the callers in this project.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Services;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library.Commands;
using Microsoft.Practices.SmartClient.Library.Services;

namespace Microsoft.Practices.SmartClient.Library
{
    /// <summary>
    /// The form-shell application of a smart client: its services include the module catalog
    /// store (ProfileCatalog.xml) and its commands are MyCommand objects.
    /// </summary>
    public abstract class SmartClientApplication<TWorkItem, TShell> : FormShellApplication<TWorkItem, TShell>
        where TWorkItem : WorkItem, new()
        where TShell : Form
    {
        protected override void AddServices()
        {
            base.AddServices();
            RootWorkItem.CommandType = typeof(MyCommand);
            RootWorkItem.Services.AddNew<ProfileCatalogModuleInfoStore, IModuleInfoStore>();
        }
    }

    /// <summary>Keeps the active WorkItem; activating one deactivates the branch active before it.</summary>
    public class WorkItemActivationService : SimpleWorkItemActivationService
    {
        [ServiceDependency]
        public WorkItem WorkItem
        {
            set
            {
                if (ActiveWorkItem == null && value != null)
                    ChangeStatus(value.RootWorkItem);
            }
        }
    }

    /// <summary>The controller of a ControlledWorkItem: built in that WorkItem, run when it runs.</summary>
    public abstract class WorkItemController : IBuilderAware
    {
        [ServiceDependency]
        public WorkItem WorkItem { get; set; }

        public virtual void Run()
        {
        }

        protected virtual void OnBuiltUp()
        {
        }

        protected virtual void OnTearingDown()
        {
        }

        void IBuilderAware.OnBuiltUp(string id) => OnBuiltUp();

        void IBuilderAware.OnTearingDown() => OnTearingDown();
    }

    /// <summary>A WorkItem whose controller is built with it and runs when the WorkItem runs.</summary>
    public class ControlledWorkItem<TController> : WorkItem where TController : WorkItemController
    {
        public TController Controller { get; private set; }

        protected override void OnBuiltUp(string id)
        {
            base.OnBuiltUp(id);
            Controller = Items.AddNew<TController>();
        }

        protected override void OnRunStarted()
        {
            base.OnRunStarted();
            Controller.Run();
        }
    }

    /// <summary>The presenter of a view: knows its WorkItem and view.</summary>
    public abstract class Presenter<TView> : IDisposable, IBuilderAware
    {
        TView _view;

        [ServiceDependency]
        public WorkItem WorkItem { get; set; }

        public TView View
        {
            get { return _view; }
            set
            {
                _view = value;
                OnViewSet();
            }
        }

        protected virtual void OnViewSet()
        {
        }

        /// <summary>Called by the view when it is ready.</summary>
        public virtual void OnViewReady()
        {
        }

        public virtual void OnBuiltUp(string id)
        {
        }

        public virtual void OnTearingDown()
        {
        }

        /// <summary>Closes the view: a form view is closed, another is removed from the WorkItem's smart parts.</summary>
        protected void CloseView()
        {
            if (View is System.Windows.Forms.Form form)
                form.Close();
            else if (WorkItem != null && WorkItem.SmartParts.ContainsObject(View))
                WorkItem.SmartParts.Remove(View);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    /// <summary>
    /// Scopes changes to a WorkItem state: on dispose, keys added in the scope are removed and
    /// values changed in the scope are put back.
    /// </summary>
    public sealed class VolatileState : IDisposable
    {
        readonly State _state;
        readonly Dictionary<string, object> _saved = new Dictionary<string, object>();

        public VolatileState(State state)
        {
            _state = state;
            foreach (string key in state.Keys)
                _saved[key] = state[key];
        }

        public void Dispose()
        {
            foreach (string key in _state.Keys)
                if (!_saved.ContainsKey(key))
                    _state.Remove(key);
            foreach (var pair in _saved)
                if (!Equals(_state[pair.Key], pair.Value))
                    _state[pair.Key] = pair.Value;
        }
    }

    /// <summary>A manual-reset event that can also be awaited.</summary>
    public class AwaitableManualResetEventSlim
    {
        readonly ManualResetEventSlim _event;

        public AwaitableManualResetEventSlim(bool initialState)
        {
            _event = new ManualResetEventSlim(initialState);
        }

        public AwaitableManualResetEventSlim(bool initialState, int spinCount)
        {
            _event = new ManualResetEventSlim(initialState, spinCount);
        }

        public bool IsSet => _event.IsSet;

        public void Set() => _event.Set();

        public void Reset() => _event.Reset();

        public System.Runtime.CompilerServices.TaskAwaiter GetAwaiter() => WaitAsync().GetAwaiter();

        public void Wait() => _event.Wait();

        public bool Wait(int millisecondsTimeout) => _event.Wait(millisecondsTimeout);

        public void Wait(CancellationToken cancellationToken) => _event.Wait(cancellationToken);

        /// <summary>Completes when the event is set (at once if it already is).</summary>
        public Task WaitAsync()
        {
            return WaitAsync(CancellationToken.None);
        }

        public Task WaitAsync(CancellationToken cancellationToken)
        {
            if (_event.IsSet)
                return Task.CompletedTask;
            var tcs = new TaskCompletionSource<bool>();
            RegisteredWaitHandle registration = null;
            CancellationTokenRegistration ctr = default(CancellationTokenRegistration);
            registration = ThreadPool.RegisterWaitForSingleObject(_event.WaitHandle, (s, timedOut) =>
            {
                registration?.Unregister(null);
                ctr.Dispose();
                tcs.TrySetResult(true);
            }, null, Timeout.Infinite, true);
            if (cancellationToken.CanBeCanceled)
                ctr = cancellationToken.Register(() => tcs.TrySetCanceled());
            return tcs.Task;
        }
    }

    /// <summary>Queues commands against one service; the queue runs them on a worker thread.</summary>
    public abstract class ServiceProxy<TService> : IDisposable
    {
        protected ServiceProxy(TService service)
        {
            Service = service;
            Queue = new CommandQueue();
            Queue.RunInBackground = true;
        }

        public TService Service { get; }

        public CommandQueue Queue { get; }

        /// <summary>Drops the queued commands and disposes the service.</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
                return;
            Queue.Clear();
            (Service as IDisposable)?.Dispose();
        }
    }

    public enum CancelBehavior
    {
        /// <summary>A job not yet started is taken off the pool and never runs.</summary>
        RemoveWhenCanceled,
    }

    /// <summary>A work item queued on MyThreadPool.</summary>
    public class Job
    {
        internal Job(WaitCallback callback, object state)
        {
            Callback = callback;
            State = state;
        }

        internal WaitCallback Callback { get; }
        internal object State { get; }
        internal CancelBehavior? Cancelled { get; set; }

        public bool IsCanceled => Cancelled.HasValue;
        public bool IsStarted { get; internal set; }
    }

    /// <summary>Runs jobs on the thread pool; a job not started yet can be cancelled.</summary>
    public static class MyThreadPool
    {
        public static Job QueueUserWorkItem(WaitCallback callback, object state)
        {
            var job = new Job(callback, state);
            ThreadPool.QueueUserWorkItem(_ =>
            {
                lock (job)
                {
                    if (job.Cancelled == CancelBehavior.RemoveWhenCanceled)
                        return;
                    job.IsStarted = true;
                }
                job.Callback(job.State);
            });
            return job;
        }

        /// <summary>Cancels the job; with RemoveWhenCanceled a job not yet started never runs.</summary>
        public static void Cancel(Job job, CancelBehavior behavior)
        {
            if (job == null)
                return;
            lock (job)
                job.Cancelled = behavior;
        }
    }
}
