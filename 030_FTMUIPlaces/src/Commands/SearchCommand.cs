using System;
using System.Windows.Input;

namespace FTM.UI.Places.Commands
{
    /// <summary>
    /// The places list's find next/previous: can run while there is search text; the list's
    /// commands say which way Execute searches.
    /// </summary>
    public abstract class SearchCommand : ICommand
    {
        protected PlacesViewModel _vm;

        protected SearchCommand(PlacesViewModel vm)
        {
            _vm = vm;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public virtual bool CanExecute(object parameter)
        {
            return !string.IsNullOrEmpty(_vm.SearchText);
        }

        public abstract void Execute(object parameter);
    }
}
