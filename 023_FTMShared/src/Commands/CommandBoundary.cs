/*
 * Groups the commands issued within a scope into one MacroCommand and lets such scopes nest. Each
 * new boundary pushes itself onto a static stack guarded by a lock on the CommandBoundary type,
 * and parents its macro to the enclosing boundary's macro. Dispose pops the top boundary and hands
 * its macro to the enclosing boundary or, at the bottom of the stack, to the CommandManager when
 * the macro holds commands. Cancel takes a boundary off the stack, so its later Dispose adds
 * nothing. A separate default boundary and per-thread ignore scopes share the same lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FTM.Shared.Commands
{
    public class CommandBoundary : ICommandBoundary, IDisposable
    {
        /// <summary>
        /// Managed thread ids that currently hold an ignore scope. Because this is a set, a thread
        /// appears once, so disposing a nested scope on that thread ends the ignore for it.
        /// </summary>
        private static HashSet<int> _ignoredThreads = new HashSet<int>();
        private static readonly ICommandBoundaryStack Stack = new CommandBoundaryStack();

        /// <summary>
        /// True only for a thread other than the command manager's that has an open ignore scope;
        /// the manager's own thread is never reported as ignored.
        /// </summary>
        public static bool IgnoreRequired
        {
            get
            {
                var threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
                if (threadId == CommandManager.Current.ThreadId)
                    return false;
                lock (typeof(CommandBoundary))
                {
                    return _ignoredThreads.Contains(threadId);
                }
            }
        }

        /// <summary>
        /// On the manager's thread this returns a real boundary that is neither undoable nor kept
        /// in history, so commands still nest. On any other thread it records the thread id and
        /// returns a scope whose Dispose removes that id.
        /// </summary>
        public static IDisposable OpenIgnoreScopeForThisThread(string name = null)
        {
            var threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
            if (threadId == CommandManager.Current.ThreadId)
                return new CommandBoundary(name, CommandManager.Current, false, false, false, CommandOwner.Other, null, CommandOperationType.Other);
            AddIgnoredThreadId(threadId);
            return new IgnoreScope(threadId, RemoveIgnoredThreadId);
        }

        protected static void AddIgnoredThreadId(int threadId)
        {
            lock (typeof(CommandBoundary))
            {
                _ignoredThreads.Add(threadId);
            }

        }

        protected static bool RemoveIgnoredThreadId(int threadId)
        {
            lock (typeof(CommandBoundary))
            {
                return _ignoredThreads.Remove(threadId);
            }

        }

        private class IgnoreScope : IDisposable
        {
            private readonly int _ignoredThreadId;
            private readonly Func<int, bool> _actionToDispose;

            internal IgnoreScope(int threadId, Func<int, bool> actionToDispose)
            {
                _ignoredThreadId = threadId;
                _actionToDispose = actionToDispose;
            }

            public void Dispose()
            {
                _actionToDispose?.Invoke(_ignoredThreadId);
            }
        }

        /// <summary>
        /// Takes effect only while no boundary is open and no default exists; the stack's
        /// PushDefault checks both.
        /// </summary>
        public static void PushDefault(string title, string description)
        {
            lock (typeof(CommandBoundary))
            {
                Stack.PushDefault(title, description);
            }
        }

        public static void CloseDefault()
        {
            lock (typeof(CommandBoundary))
            {
                Stack.CloseDefault();
            }
        }

        private readonly CommandManager _manager;
        private readonly bool _isUndoableCommand;
        private readonly MacroCommand _inner;
        private bool _cancelled;

        /// <summary>
        /// Subscriptions go to the inner macro, which also sees executions bubbling up from child
        /// macros parented to it.
        /// </summary>
        public event EventHandler<EventArgs<FTMCommand>> Executed
        {
            add
            {
                _inner.Executed += value;
            }
            remove
            {
                _inner.Executed -= value;
            }
        }

        public event EventHandler<EventArgs<FTMCommand>> Unexecuted
        {
            add
            {
                _inner.Unexecuted += value;
            }
            remove
            {
                _inner.Unexecuted -= value;
            }
        }

        /// <summary>
        /// Whether the underlying FTMCommand is executing or not
        /// </summary>
        /// <remarks>
        /// Commands created within an existing Command structure
        /// should use this property to determine whether
        /// it assumes its status is being executed or not.
        /// One example is a command required to mark an ORM
        /// object as dirty - if the MacroCommand structure is
        /// undoing our redoing a command, this command is being
        /// executed as part of the whole process and thus should
        /// report that it is in the executing state.
        /// </remarks>
        public bool Executing { get { return _inner.Executing; } }

        public CommandBoundary(string name)
            : this(name, CommandManager.Current)
        {
        }

        public CommandBoundary(string name, CommandManager manager, bool notify = false)
            : this(name, manager, null, null, null, true, notify)
        {
        }

        public CommandBoundary(string name, CommandOwner? owner, int? ownerId, CommandOperationType? commandType)
            : this(name, CommandManager.Current, owner, ownerId, commandType, true)
        {
        }

        public CommandBoundary(string name, CommandManager manager, CommandOwner? owner, int? ownerId, CommandOperationType? commandType, bool historyEnabled = true, bool notify = false)
            : this(name, manager, notify, true, historyEnabled, owner, ownerId, commandType, null)
        {
        }

        /// <summary>
        /// Reuses rootCommand when one is given, otherwise creates a new macro; the name becomes
        /// its description. Reading the current boundary and pushing happen under one lock, so
        /// another boundary cannot be pushed between the two steps.
        /// </summary>
        public CommandBoundary(string name, CommandManager manager, bool notify, bool isUndoableCommand, bool historyEnabled, CommandOwner? owner, int? ownerId, CommandOperationType? commandType, MacroCommand rootCommand = null)
        {
            Notify = notify;
            _manager = manager;

            _inner = rootCommand ?? new MacroCommand(name, historyEnabled);
            _inner.Owner = owner;
            _inner.OwnerId = ownerId;
            _inner.Type = commandType;
            _inner.Description = name;

            _isUndoableCommand = isUndoableCommand;

            lock (typeof(CommandBoundary))
            {
                // With nothing stacked, this macro has no parent and becomes the root that is
                // later handed to the manager.
                if (!Stack.StackEmpty)
                {
                    _inner.Parent = Stack.Current._inner;
                }
                Stack.Push(this);
            }
        }

        public string Title
        {
            get => _inner.Title;
            internal set => _inner.Title = value;
        }

        public string Description
        {
            get => _inner.Description;
            internal set => _inner.Description = value;
        }

        /// <summary>
        /// The name given at construction, which the macro takes as both title and description;
        /// commands that work out their history text after the base call set it here.
        /// </summary>
        public string Name
        {
            get => _inner.Description;
            set
            {
                _inner.Title = value;
                _inner.Description = value;
            }
        }

        public int? OwnerId
        {
            get => _inner.OwnerId;
            set => _inner.OwnerId = value;
        }

        public CommandOwner? Owner
        {
            get => _inner.Owner;
            set => _inner.Owner = value;
        }

        protected void UpdateOperationType(CommandOperationType opType)
        {
            _inner.Type = opType;
        }

        /// <summary>
        /// Clearing the parent stops executions from bubbling into the enclosing macro. Remove
        /// takes this boundary out from any position in the stack, and the flag turns the later
        /// Dispose into a no-op apart from OnDisposed.
        /// </summary>
        public void Cancel()
        {
            lock (typeof(CommandBoundary))
            {
                _cancelled = true;
                _inner.Parent = null;
                Stack.Remove(this);
            }
        }

        /// <summary>
        /// Whether or not to notify state changes
        /// </summary>
        /// <remarks>
        /// Set the Manager's last FTMCommand description if any 
        /// gets completed/created in this boundary
        /// </remarks>
        public bool Notify { get; }

        public static CommandBoundary Current
        {
            get
            {
                lock (typeof(CommandBoundary))
                {
                    return Stack.Current;
                }
            }
        }

        /// <summary>
        /// Stamps the command with this boundary's undoable flag before adding it, so everything a
        /// non-undoable boundary collects is marked the same way.
        /// </summary>
        public void Add(FTMCommand cmd)
        {
            if (cmd != null)
            {
                cmd.IsUndoableCommand = _isUndoableCommand;
            }
            _inner.Add(cmd);
        }

        public static T FindLastOfInStack<T>() where T : CommandBoundary
        {
            lock (typeof(CommandBoundary))
            {
                return Stack.FindLastOf<T>();
            }
        }

        protected virtual void OnDisposed()
        {
        }

        /// <summary>
        /// Pops whichever boundary is on top, which is this one when boundaries are disposed in
        /// reverse order of creation.
        /// </summary>
        public void Dispose()
        {
            try
            {
                FTMCommand newCmd;
                bool rootCommand;

                lock (typeof(CommandBoundary))
                {
                    // A cancelled boundary is already off the stack; returning here still runs
                    // OnDisposed in the finally block.
                    if (_cancelled)
                        return;
                    newCmd = Stack.Pop(out rootCommand)._inner;

                    if (newCmd != null)
                    {
                        newCmd.IsUndoableCommand = _isUndoableCommand;
                    }

                    // A nested macro joins the enclosing boundary's macro, so an outer boundary
                    // collects all inner work as one undo step.
                    if (!rootCommand)
                    {
                        Stack.Current.Add(newCmd);
                    }
                }

                if (rootCommand)
                {
                    // An empty root macro is dropped, so a boundary that did nothing leaves no
                    // undo entry.
                    if (newCmd is MacroCommand command && command.Commands.Any())
                        _manager.Add(newCmd);
                }

                // Raised outside the lock; for a nested macro the event bubbles up through its
                // parent chain.
                newCmd?.OnExecuted(newCmd);

            }
            catch
            {
                // ignored
            }
            finally
            {
                // Runs after a cancel or a swallowed failure as well, so subclass cleanup always
                // happens.
                OnDisposed();
            }
        }
    }

    /// <summary>
    /// Holds the open boundaries with the innermost on top, plus an optional default boundary.
    /// Callers reach it only through CommandBoundary's static members, under the CommandBoundary
    /// type lock.
    /// </summary>
    internal class CommandBoundaryStack : ICommandBoundaryStack
    {
        private Stack<CommandBoundary> Stack = new Stack<CommandBoundary>();

        /// <summary>
        /// Default boundary
        /// </summary>
        /// <remarks>
        /// We have a single default boundary because that gives us a
        /// title and description for actions done by the user
        /// Without the default boundary/command every action that isn't
        /// wrapped in a boundary would have no description
        /// </remarks>
        private CommandBoundary Default { get; set; }

        public bool StackEmpty => Stack.Count == 0;

        public void PushDefault(string title, string description)
        {
            // During construction Default is still null, so the new boundary's own constructor
            // pushes it onto Stack as the only entry; Default then also refers to it.
            if (Default == null && StackEmpty)
            {
                Default = new CommandBoundary(null, CommandOwner.Other, null, CommandOperationType.Other) {Title = title, Description = description};
            }
        }

        public void Push(CommandBoundary cmd)
        {
            if (Default != null)
            {
                // Disposing the default pops it and commits whatever it collected as its own root
                // entry before the new boundary starts.
                CloseDefault();
            }
            Stack.Push(cmd);
        }

        public CommandBoundary Current => StackEmpty ? Default : Stack.Peek();

        public CommandBoundary Pop(out bool endOfStack)
        {
            CommandBoundary cmd;
            if (StackEmpty)
            {
                // With nothing stacked, the default counts as the root.
                cmd = Default;
                Default = null;
                endOfStack = true;
            }
            else
            {
                cmd = Stack.Pop();
                // True when the last entry was just popped; for example, popping a lone boundary
                // makes it the root.
                endOfStack = StackEmpty;
            }
            return cmd;
        }

        public void Remove(CommandBoundary cmd)
        {
            // With nothing stacked, the default is the only candidate, so it is dropped.
            if (StackEmpty)
            {
                Default = null;
                return;
            }

            // Enumeration runs from the top, so Reverse restores bottom-up order before pushing
            // again. For example, with C on top of B on top of A, removing B gives [C, A], then
            // [A, C], and A then C are pushed, leaving C on top.
            var commandsToKeep = Stack.Where(x => !x.Equals(cmd)).Reverse().ToList();

            Stack.Clear();

            foreach (var keep in commandsToKeep)
            {
                Stack.Push(keep);
            }
        }

        public void CloseDefault()
        {
            if (Default != null)
            {
                Default.Dispose();
                Default = null;
            }
        }

        public T FindLastOf<T>() where T : CommandBoundary
        {
            // Enumeration starts at the top, so this finds the innermost boundary of type T; the
            // default is not searched when the stack is empty.
            return StackEmpty ? null : Stack.FirstOrDefault(cb => cb is T) as T;
        }
    }
}
