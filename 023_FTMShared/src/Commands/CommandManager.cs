using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace FTM.Shared.Commands
{
    /// <summary>
    /// Holds two stacks, with the most recent command on top of the undo stack. A new undoable
    /// command clears the redo stack.
    /// </summary>
    public class CommandManager
    {
        #region events

        public event EventHandler<EventArgs> StateChanged;
        public event EventHandler<EventArgs<Exception>> CommandFailed;
        public event EventHandler<EventArgs<FTMCommand>> CommandExecuted;
        public event EventHandler<EventArgs<FTMCommand>> CommandUnexecuted;
        public event EventHandler<EventArgs<FTMCommand>> CommandAdded;

        #endregion

        #region fields

        private readonly Stack<FTMCommand> _undo = new Stack<FTMCommand>();
        private readonly Stack<FTMCommand> _redo = new Stack<FTMCommand>();

        /// <summary>
        /// This counter is static, so it is shared by every manager instance. It counts nested
        /// Execute, Undo and Redo calls.
        /// </summary>
        private static int _executing;
        private bool _needsReset;

        #endregion

        /// <summary>
        /// Suppresses only CommandExecuted and CommandUnexecuted. StateChanged and CommandAdded
        /// still fire.
        /// </summary>
        public bool DoNoSendNotification { get; set; }

        public int ThreadId { get; private set; }

        /// <summary>
        /// Returns true if some command is currently executing,
        /// including Undo/Redo
        /// </summary>
        public static bool Executing
        {
            get
            {
                lock (typeof(CommandManager))
                {
                    return (_executing > 0);
                }
            }
        }

        #region methods

        /// <summary>
        /// A request made while something is executing is deferred. The finally blocks of Execute,
        /// Undo and Redo retry it, and this check defers it again if calls are still nested.
        /// </summary>
        public void Reset()
        {
            // Don't allow Reset when a command is in progress, or we really screw things up
            if (_executing != 0)
            {
                _needsReset = true;
                return;
            }

            _undo.Clear();
            _redo.Clear();
            OnStateChanged();
        }

        protected void OnStateChanged()
        {
            StateChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void OnCommandFailed(Exception ex)
        {
            CommandFailed?.Invoke(this, new EventArgs<Exception>(ex));
        }

        protected void OnCommandExecuted(FTMCommand cmd)
        {
            if (!DoNoSendNotification)
            {
                CommandExecuted?.Invoke(this, new EventArgs<FTMCommand>(cmd));
            }
        }

        protected void OnCommandUnexecuted(FTMCommand cmd)
        {
            if (!DoNoSendNotification)
            {
                CommandUnexecuted?.Invoke(this, new EventArgs<FTMCommand>(cmd));
            }
        }

        protected void OnCommandAdded(FTMCommand cmd)
        {
            CommandAdded?.Invoke(this, new EventArgs<FTMCommand>(cmd));
        }

        /// <summary>
        /// Clears the existing undo/redo stack and initialize it with the specified commands
        /// using the provided command id to determine where the new undo stack should end
        /// and the new redo stack should begin.
        /// </summary>
        /// <param name="commands">The commands.</param>
        /// <param name="currentCommandId">The id of the last undo command.</param>
        public void Initialize(IEnumerable<FTMCommand> commands, long? currentCommandId = null)
        {
            // CommandBoundary treats this thread differently from all other threads.
            ThreadId = Thread.CurrentThread.ManagedThreadId;

            // Create the undo/redo stacks w/ the specified commands
            _undo.Clear();
            _redo.Clear();

            IList<FTMCommand> redoCommands = new List<FTMCommand>();

            var moveToUndo = true;

            // Commands arrive oldest first. Everything up to and including the current id goes to
            // undo, and the rest goes to redo. A null id matches the first command whose Id is
            // also null, and with no match every command goes to undo.
            foreach (var cmd in commands)
            {
                if (moveToUndo)
                {
                  _undo.Push(cmd);
                  if (cmd.Id == currentCommandId)
                  {
                      moveToUndo = false;
                  }
                }
                else redoCommands.Add(cmd);
            }

            // Pushing the remainder in reverse leaves the next command to redo on top. For
            // example, with ids 1 to 5 and current 3, undo has 3 on top and redo has 4 on top.
            foreach (var cmd in redoCommands.Reverse())
            {
                _redo.Push(cmd);
            }

            OnStateChanged();
        }

        /// <summary>
        /// Add a command to the undo queue and clear the redo queue.
        /// This function should be called when a new command is being executed, since new commands
        /// are only added when they are executed in the first place.
        /// </summary>
        /// <param name="cmd">The command to add.</param>
        internal void Add(FTMCommand cmd)
        {
            // Commands that are not undoable are neither stored nor announced.
            if (cmd.IsUndoableCommand)
            {
                _redo.Clear();

            // This is a new command, add it to the undo queue
            _undo.Push(cmd);
            OnCommandAdded(cmd);
            OnStateChanged();
        }
        }

        /// <summary>
        /// Failures are reported through CommandFailed instead of being thrown, and a failed
        /// command is not recorded.
        /// </summary>
        public void Execute(FTMCommand cmd)
        {
            try
            {
                Interlocked.Increment(ref _executing);
                cmd.Execute();
                OnCommandExecuted(cmd);

                // add the command to the undo queue, and clear the redo queue
                //Only do this if the command is the root cmd, otherwise we get too many changes
                //in the queue - caused the code above to execute - and add the command (cmd) to the undo queue
                //but if this is NOT the ROOT command then tehre is something else to add to the queue
                //so we wait until the ROOT commadn is done and added
                if (cmd.IsUndoableCommand)
                {
                    // Inside a boundary the command joins the boundary's macro, and the manager
                    // records the macro once the root boundary closes.
                    if (CommandBoundary.Current != null)
                        CommandBoundary.Current.Add(cmd);
                    else
                        Add(cmd);
                }
            }
            catch (Exception ex)
            {
                OnCommandFailed(ex);
            }
            finally
            {
                Interlocked.Decrement(ref _executing);
                if (_needsReset)
                {
                    _needsReset = false;
                    Reset();
                }
            }
        }

        /// <summary>
        /// A command can be Undone if there is an item to pop in
        /// the undo stack
        /// </summary>
        public bool CanUndo => (_undo.Count > 0);

	    /// <summary>
        /// A command can be Redone if there is an item on the redo stack
        /// </summary>
        public bool CanRedo => (_redo.Count > 0);

	    /// <summary>
	    /// Passing this value back as currentCommandId to Initialize restores the same split
	    /// between undo and redo.
	    /// </summary>
	    public long? CurrentId => CanUndo ? _undo.Peek()?.Id : null;

        // It is not important for undo/redo to occur in the command thread
        // and as such, this method can be called from the GUI thread, presumably
        // to help prevent long operations and such from being started from the menus
        /// <summary>
        /// Undoes the last command.  Does nothing if CanUndo is false.
        /// Calling this method takes the next command from the undo stack, sets the current index
        /// to follow that command, and calls its UnExecute method.
        /// </summary>
        public void Undo()
        {
            if (!CanUndo)
            {
                return;
            }

            // retrieve the next command to -UNEXECUTE-
            var cmd = _undo.Peek();

            // The command is popped only after Unexecute succeeds inside the transaction. A
            // cancellation leaves both stacks unchanged, and any other failure clears both stacks
            // before rethrowing.
            try
            {
                Interlocked.Increment(ref _executing);
                using (var tran = new FtmTransactionScope(false))
                {
                    cmd.Unexecute();
                    tran.Complete();
                }

                // move the command from the undo queue to the redo queue
                _undo.Pop();
                OnCommandUnexecuted(cmd);
                _redo.Push(cmd);
                OnStateChanged();
            }
            catch (OperationCanceledException)
            {
                // Nothing done, OK to ignore this exception
            }
            catch
            {
                Reset();
                throw;
            }
            finally
            {
                Interlocked.Decrement(ref _executing);
                if (_needsReset)
                {
                    _needsReset = false;
                    Reset();
                }
            }
        }

        /// <summary>
        /// Redoes the last command.  Does nothing if CanRedo is false.
        /// Calling this method takes the next command from the redo stack, sets the current index
        /// to the position preceding that command, and calls its Execute method.
        /// </summary>
        public void Redo()
        {
            if (!CanRedo)
            {
                return;
            }

            // retrieve the next command to Execute
            var cmd = _redo.Peek();

            // This mirrors Undo. The command moves to the undo stack only after Execute succeeds.
            try
            {
                Interlocked.Increment(ref _executing);
                using (var tran = new FtmTransactionScope(false))
                {
                    cmd.Execute();
                    tran.Complete();
                }

                // move the command from the redo queue to the undo queue
                _redo.Pop();
                OnCommandExecuted(cmd);
                _undo.Push(cmd);
                OnStateChanged();
            }
            catch (OperationCanceledException)
            {
                // Nothing done, OK to ignore this exception
            }
            catch
            {
                Reset();
                throw;
            }
            finally
            {
                Interlocked.Decrement(ref _executing);
                if (_needsReset)
                {
                    _needsReset = false;
                    Reset();
                }
            }
        }
        /// <summary>
        /// An empty undo stack gives a bookmark with no command, which means undoing everything.
        /// </summary>
        public Bookmark GetBookmark()
        {
            return new Bookmark(_undo.Count > 0 ? _undo.Peek() : null);
        }

        public void Undo(Bookmark bookmark, bool sendNotifications = true)
        {
            var oldDo = DoNoSendNotification;
            DoNoSendNotification = !sendNotifications;
            try
            {
                // A bookmark whose command is no longer on the undo stack does nothing. The redo
                // stack is cleared afterwards, so the commands rolled back cannot be redone.
                if (bookmark.Command == null || _undo.Contains(bookmark.Command))
                {
                    while (_undo.Count > 0 && _undo.Peek() != bookmark.Command)
                    {
                        var count = _undo.Count;
                        Undo();
                        if (_undo.Count == count)
                            break;
                    }
                    _redo.Clear();
                    OnStateChanged();
                }
            }
            finally
            {
                DoNoSendNotification = oldDo;
            }
        }

        /// <summary>
        /// Returns the newest command first. For example, with undo holding 1 to 3 and redo holding
        /// 4 and 5, the result is 5, 4, 3, 2, 1.
        /// </summary>
        internal FTMCommand[] Commands
        {
            get
            {
                var items = new List<FTMCommand>(_redo.ToArray().Reverse());
                items.AddRange(_undo.ToArray());
                return items.ToArray();
            }
        }

        /// <summary>
        /// This is an empty string when there is nothing to undo.
        /// </summary>
        public string UndoContext => _undo.Count > 0 ? _undo.Peek().ToString() : String.Empty;

	    public string RedoContext => _redo.Count > 0 ? _redo.Peek().ToString() : String.Empty;

	    #endregion
        /// <summary>
        /// CommandBoundary reads this value directly, so it must be set before any boundary or
        /// ignore scope is opened.
        /// </summary>
        public static CommandManager Current;
        public class Bookmark
        {
            internal Bookmark(FTMCommand cmd)
            {
                Command = cmd;
            }

            internal FTMCommand Command { get; }
        }
    }
}
