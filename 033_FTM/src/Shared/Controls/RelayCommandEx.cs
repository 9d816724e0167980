/*
 * Implements ICommand over delegates. The generic class casts the command parameter to T, and the
 * non-generic class adapts parameterless delegates. CanExecuteChanged is forwarded to
 * CommandManager.RequerySuggested, so WPF re-queries CanExecute on its own.
 */
using System;
using System.Windows.Input;

namespace FTM.Shared.Controls
{
    public class RelayCommandEx<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Predicate<T> _canExecute;

        public RelayCommandEx(Action<T> execute, Predicate<T> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            // Without a predicate the command can always run. The parameter is cast to T first.
            return _canExecute == null || _canExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            // A null execute delegate makes the command do nothing.
            _execute?.Invoke((T)parameter);
        }
    }

    public class RelayCommandEx : RelayCommandEx<object>
    {
        /// <summary>
        /// The parameter is ignored, and a null action does nothing.
        /// </summary>
        public RelayCommandEx(Action action, Func<bool> canExecute = null)
            : base(obj => action?.Invoke(), obj => canExecute == null || canExecute())
        {
        }
    }
}
