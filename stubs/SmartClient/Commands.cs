// Stand-in for the command pieces of the smart-client library
// (Microsoft.Practices.SmartClient.Library.Commands, .Commands.Async): commands carrying
// arguments, navigation history over commands, command queues and service commands with
// callbacks or tasks. Written from the callers in this project.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;

namespace Microsoft.Practices.SmartClient.Library.Commands
{
    /// <summary>A command that can pass its own arguments to its handlers.</summary>
    public class MyCommand : Command
    {
        public string DisplayName { get; set; }

        /// <summary>Runs the handlers with these arguments, when the command is enabled.</summary>
        public void Execute(System.EventArgs e)
        {
            Execute(this, e ?? System.EventArgs.Empty);
        }
    }

    /// <summary>
    /// A [CommandHandler] whose runs are recorded by the NavigationManager service, so the user
    /// can go back and forward through them. The text shown for an entry is the resource
    /// "&lt;command&gt;CommandString" of the given resource class, else the command name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class NavigationHandlerAttribute : CommandHandlerAttribute
    {
        public NavigationHandlerAttribute(string commandName, Type resourceType)
            : base(commandName)
        {
            ResourceType = resourceType;
        }

        public Type ResourceType { get; }

        public override EventHandler CreateHandler(EventHandler handler, WorkItem workItem)
        {
            return (sender, e) =>
            {
                workItem.Services.Get<NavigationManager>()?.Navigated(new NavigationCommand(workItem.Commands[CommandName], DisplayText()));
                handler(sender, e);
            };
        }

        string DisplayText()
        {
            try
            {
                var rm = ResourceType?.GetProperty("ResourceManager", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(null) as ResourceManager;
                return rm?.GetString(CommandName + "CommandString") ?? CommandName;
            }
            catch (MissingManifestResourceException)
            {
                return CommandName;
            }
        }
    }

    /// <summary>
    /// One entry of the navigation history: the command to run again, with the arguments it ran
    /// with (a person shown, for the People views), if any.
    /// </summary>
    public class NavigationCommand
    {
        public NavigationCommand(Command command, string text)
            : this(command, text, null)
        {
        }

        public NavigationCommand(Command command, string text, System.EventArgs arguments)
        {
            Command = command;
            Text = text;
            Arguments = arguments;
        }

        public Command Command { get; }
        public string Text { get; }
        public System.EventArgs Arguments { get; }

        public override string ToString() => Text;
    }

    /// <summary>
    /// Back/forward history of navigation commands: the workspace commands the handlers marked
    /// [NavigationHandler] run, and the entries views hand it (the People module hands each
    /// person shown, as the Edit person command with that person).
    /// </summary>
    public class NavigationManager
    {
        readonly List<NavigationCommand> _back = new List<NavigationCommand>();
        readonly List<NavigationCommand> _forward = new List<NavigationCommand>();
        NavigationCommand _current;
        bool _replaying;

        public event EventHandler<System.EventArgs> StateChanged;

        public bool CanUndo => _back.Count > 0;
        public bool CanRedo => _forward.Count > 0;

        /// <summary>The entries Undo goes through, nearest first.</summary>
        public IEnumerable<NavigationCommand> Previous => _back.AsEnumerable().Reverse().ToList();

        /// <summary>The entries Redo goes through, nearest first.</summary>
        public IEnumerable<NavigationCommand> Next => _forward.AsEnumerable().Reverse().ToList();

        /// <summary>Records a navigation; a new one clears the forward history.</summary>
        public void Navigated(NavigationCommand command)
        {
            if (_replaying)
                return;
            if (_current != null && ReferenceEquals(_current.Command, command.Command) && Equals(_current.Arguments, command.Arguments))
                return;
            if (_current != null)
                _back.Add(_current);
            _current = command;
            _forward.Clear();
            StateChanged?.Invoke(this, System.EventArgs.Empty);
        }

        public void Undo()
        {
            Undo(1);
        }

        /// <summary>Goes back the given number of entries and runs that entry's command.</summary>
        public void Undo(int steps)
        {
            Move(_back, _forward, steps);
        }

        public void Redo()
        {
            Redo(1);
        }

        public void Redo(int steps)
        {
            Move(_forward, _back, steps);
        }

        void Move(List<NavigationCommand> from, List<NavigationCommand> to, int steps)
        {
            if (steps <= 0 || from.Count == 0)
                return;
            for (int i = 0; i < steps && from.Count > 0; i++)
            {
                if (_current != null)
                    to.Add(_current);
                _current = from[from.Count - 1];
                from.RemoveAt(from.Count - 1);
            }
            _replaying = true;
            try
            {
                if (_current.Arguments != null && _current.Command is MyCommand withArguments)
                    withArguments.Execute(_current.Arguments);
                else
                    _current.Command.Execute();
            }
            finally
            {
                _replaying = false;
            }
            StateChanged?.Invoke(this, System.EventArgs.Empty);
        }

        /// <summary>Forgets the whole history.</summary>
        public void Reset()
        {
            _back.Clear();
            _forward.Clear();
            _current = null;
            StateChanged?.Invoke(this, System.EventArgs.Empty);
        }
    }

    /// <summary>A unit of work a command queue runs.</summary>
    public interface ICommand
    {
        void Execute();
    }

    /// <summary>A command that can be told to stop.</summary>
    public interface ICancelable
    {
        void Cancel();
    }

    /// <summary>A service with its own call timeout.</summary>
    public interface ISupportsTimeout
    {
        int Timeout { get; set; }
    }

    /// <summary>
    /// First-in first-out queue of commands. Run executes the queued commands on the calling
    /// thread; with RunInBackground, adding a command runs the queue on a pool thread.
    /// </summary>
    public class CommandQueue
    {
        readonly Queue<ICommand> _queue = new Queue<ICommand>();
        readonly AutoResetEvent _newCommand = new AutoResetEvent(false);
        int _running;

        public bool RunInBackground { get; set; }

        /// <summary>Signalled when a command is added.</summary>
        public WaitHandle NewCommandWaitHandle => _newCommand;

        public int Count
        {
            get { lock (_queue) return _queue.Count; }
        }

        public void Add(ICommand command)
        {
            lock (_queue)
                _queue.Enqueue(command);
            _newCommand.Set();
            if (RunInBackground)
                ThreadPool.QueueUserWorkItem(_ => Run());
        }

        public void Clear()
        {
            lock (_queue)
                _queue.Clear();
        }

        protected ICommand Dequeue()
        {
            lock (_queue)
                return _queue.Count > 0 ? _queue.Dequeue() : null;
        }

        /// <summary>Runs queued commands until the queue is empty; one runner at a time.</summary>
        public virtual void Run()
        {
            if (Interlocked.Exchange(ref _running, 1) == 1)
                return;
            try
            {
                ICommand command;
                while ((command = Dequeue()) != null)
                {
                    try
                    {
                        command.Execute();
                    }
                    catch (Exception ex)
                    {
                        OnCommandFailed(command, ex);
                    }
                }
            }
            finally
            {
                Interlocked.Exchange(ref _running, 0);
            }
            if (RunInBackground && Count > 0)
                ThreadPool.QueueUserWorkItem(_ => Run());
        }

        protected virtual void OnCommandFailed(ICommand command, Exception ex)
        {
            System.Diagnostics.Trace.TraceError(ex.ToString());
        }
    }

    /// <summary>A command queue that stops once its token is cancelled, cancelling what is left.</summary>
    public class CancelableCommandQueue : CommandQueue
    {
        readonly CancellationToken _token;

        public CancelableCommandQueue(CancellationToken token)
        {
            _token = token;
        }

        public override void Run()
        {
            if (_token.IsCancellationRequested)
            {
                ICommand command;
                while ((command = Dequeue()) != null)
                    (command as ICancelable)?.Cancel();
                return;
            }
            base.Run();
        }
    }

    /// <summary>
    /// Calls one service operation and hands the outcome to a callback: (true, result) on success,
    /// (false, default) when the call throws. Timeout is the caller's timeout in seconds; the
    /// service applies its own (ISupportsTimeout).
    /// </summary>
    public abstract class CommandWithCallback<TService, TResult> : ICommand
    {
        public delegate void CallbackType(bool success, TResult result);

        readonly CallbackType _callback;

        protected CommandWithCallback(TService service, int timeout, CallbackType callback)
        {
            Service = service;
            Timeout = timeout;
            _callback = callback;
        }

        public TService Service { get; }
        public int Timeout { get; }

        protected abstract TResult DoCallService();

        public void Execute()
        {
            bool success;
            TResult result = default(TResult);
            try
            {
                result = DoCallService();
                success = true;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceWarning(ex.ToString());
                success = false;
            }
            _callback?.Invoke(success, result);
        }
    }
}

namespace Microsoft.Practices.SmartClient.Library.Commands.Async
{
    /// <summary>
    /// Calls one asynchronous service operation; the timeout (seconds, none when 0) cancels it. Execute yields (true, result), or (false, default) when the call fails or times out; a
    /// cancellation by the caller's token is passed on.
    /// </summary>
    public abstract class AsyncServiceCommand<TService, TResult>
    {
        protected AsyncServiceCommand(TService service, int timeout)
        {
            Service = service;
            Timeout = timeout;
        }

        public TService Service { get; }
        public int Timeout { get; }

        protected abstract Task<TResult> DoCallService(CancellationToken cancellationToken);

        public async Task<Tuple<bool, TResult>> Execute(CancellationToken cancellationToken)
        {
            using (var cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                if (Timeout > 0)
                    cts.CancelAfter(TimeSpan.FromSeconds(Timeout));
                try
                {
                    TResult result = await DoCallService(cts.Token).ConfigureAwait(false);
                    return Tuple.Create(true, result);
                }
                catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceWarning(ex.ToString());
                    return Tuple.Create(false, default(TResult));
                }
            }
        }
    }
}
