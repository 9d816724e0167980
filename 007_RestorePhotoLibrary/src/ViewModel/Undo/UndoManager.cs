using System;
using System.Collections.Generic;

namespace RestorePhotoLibrary.ViewModel
{
    /// <summary>
    /// The darkroom's undo history: actions are undone newest first into the target view model.
    /// </summary>
    public class UndoManager : IDisposable
    {
        private readonly Stack<IUndoAction> _undoStack = new Stack<IUndoAction>();
        private IUndoTarget _target;

        public UndoManager(IUndoTarget target)
        {
            _target = target;
        }

        /// <summary>
        /// Raised after each Push.
        /// </summary>
        public event EventHandler NewAction;

        public bool HasAny => _undoStack.Count > 0;

        public void Push(IUndoAction action)
        {
            _undoStack.Push(action);
            NewAction?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Undoes the newest action; does nothing when the history is empty.
        /// </summary>
        public void Undo()
        {
            if (_undoStack.Count == 0)
                return;

            _undoStack.Pop().Undo(_target);
        }

        public void ClearStack()
        {
            _undoStack.Clear();
        }

        public void Dispose()
        {
            _undoStack.Clear();
            NewAction = null;
            _target = null;
        }
    }

    /// <summary>
    /// Several actions undone as one step, the last combined first.
    /// </summary>
    public class UndoActionGroup : IUndoAction
    {
        private readonly List<IUndoAction> _actions = new List<IUndoAction>();

        public void Combine(IUndoAction action)
        {
            _actions.Add(action);
        }

        public void Undo(IUndoTarget target)
        {
            for (int i = _actions.Count - 1; i >= 0; i--)
                _actions[i].Undo(target);
        }
    }
}
