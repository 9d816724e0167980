/*
 * Declares one shared routed OK command that dialog elements can bind to and handle.
 */
using System.Windows.Input;

namespace FTM.Shared.Controls.WPFCommands
{
    public static class DialogCommands
    {
        public static ICommand OK { get; } = new RoutedUICommand("OK", "OK", typeof(DialogCommands));
    }
}
