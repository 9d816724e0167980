using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using FTM.Shared.Commands;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// The change log of the open tree file: the root history macros the command manager records
    /// (each made of the file's transaction commands), oldest first, in the same order as the
    /// command manager's undo and redo stacks. It holds at most the file's
    /// ChangeMacroCommandMaxCount macros; the oldest go first, and with them their undo steps.
    /// </summary>
    public interface IDbChangeLogManager
    {
        IFtmDatabaseNext NextDB { get; }

        int MacroCommandCount { get; }

        /// <summary>
        /// Records a macro the command manager added or executed; a macro already in the log is
        /// kept in its place.
        /// </summary>
        void UpdateCommand(MacroCommand macro);

        /// <summary>
        /// Drops the oldest count macros from the log and from the command manager's undo stack,
        /// reporting the percentage done.
        /// </summary>
        void ReduceChangeLogSize(int count, IProgress<double> progress, CancellationToken cancellationToken);

        /// <summary>
        /// While true, the log is not trimmed to its maximum size (the cloud sync is suspended).
        /// </summary>
        bool SuspendCleaner { get; set; }

        /// <summary>
        /// A command that undoes the logged macros back through the one with the given id (the
        /// latest first), reporting the percentage done.
        /// </summary>
        UnrollCommand GetUnrollCommand(long macroId, IProgress<double> progress, bool sendNotifications);
    }

    internal sealed class NextDbChangeLogManager : IDbChangeLogManager
    {
        private readonly FtmNextDatabaseManagerBase _owner;
        private readonly List<MacroCommand> _commands = new List<MacroCommand>();
        private long _lastId;
        private CommandManager _manager;
        private long? _currentId;

        public NextDbChangeLogManager(FtmNextDatabaseManagerBase owner) { _owner = owner; }

        public IFtmDatabaseNext NextDB { get { return _owner as IFtmDatabaseNext; } }

        public int MacroCommandCount { get { return _commands.Count; } }

        public bool SuspendCleaner { get; set; }

        public void UpdateCommand(MacroCommand macro)
        {
            if (macro == null)
                return;
            Watch(CommandManager.Current);
            if (!_commands.Contains(macro))
            {
                // A new command clears the manager's redo stack, so the undone macros leave the
                // log too: everything after the last macro left to undo.
                int current = _currentId == null ? -1 : _commands.FindIndex(c => c.Id == _currentId);
                _commands.RemoveRange(current + 1, _commands.Count - current - 1);
                macro.Id = ++_lastId;
                _commands.Add(macro);
            }
            // Trimmed once the macro is on the manager's undo stack (after CommandAdded, not in
            // the CommandExecuted that comes before it).
            int max = _owner.DbSettingsManager.ChangeMacroCommandMaxCount;
            if (!SuspendCleaner && _commands.Count > max && _manager != null && _manager.CurrentId == macro.Id)
                ReduceChangeLogSize(_commands.Count - max, null, CancellationToken.None);
        }

        public void ReduceChangeLogSize(int count, IProgress<double> progress, CancellationToken cancellationToken)
        {
            Watch(CommandManager.Current);
            count = Math.Min(count, _commands.Count);
            for (int i = 0; i < count; i++)
            {
                cancellationToken.ThrowIfCancellationRequested();
                _commands.RemoveAt(0);
                progress?.Report((i + 1) * 100.0 / count);
            }
            if (_manager != null)
                _manager.Initialize(_commands.ToList(), _manager.CurrentId);
        }

        public UnrollCommand GetUnrollCommand(long macroId, IProgress<double> progress, bool sendNotifications)
        {
            Watch(CommandManager.Current);
            // Only the macros still on the undo stack (up to the manager's current one) are undone.
            long current = _manager?.CurrentId ?? -1;
            return new UnrollCommand(_manager, _commands.Count(c => c.Id >= macroId && c.Id <= current), progress, sendNotifications);
        }

        /// <summary>
        /// Follows the last undoable macro of the manager the log records for; a top command that
        /// is not in the log (no id) leaves it unchanged.
        /// </summary>
        private void Watch(CommandManager manager)
        {
            if (manager == _manager)
                return;
            if (_manager != null)
                _manager.StateChanged -= Manager_StateChanged;
            _manager = manager;
            _currentId = manager?.CurrentId;
            if (manager != null)
                manager.StateChanged += Manager_StateChanged;
        }

        private void Manager_StateChanged(object sender, EventArgs e)
        {
            if (!_manager.CanUndo)
                _currentId = null;
            else if (_manager.CurrentId != null)
                _currentId = _manager.CurrentId;
        }
    }
}
