using System;
using System.Windows.Input;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;

namespace FTM.UI.Places.Commands
{
    /// <summary>
    /// A places-list command bound in the list: runs the work item's command of that name, whose
    /// handler acts on the place selected in the list (the root state's SelectedPlace), and can run
    /// while that command is enabled.
    /// </summary>
    public class PlaceCommand : ICommand
    {
        private readonly Command _command;

        public PlaceCommand(WorkItem workItem, string commandName)
        {
            _command = workItem.Commands[commandName];
            _command.Changed += (sender, e) => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return _command.Status == CommandStatus.Enabled;
        }

        public void Execute(object parameter)
        {
            _command.Execute();
        }
    }
}
