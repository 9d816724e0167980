/*
 * Declares shared routed Expand All and Collapse All commands; their behaviour comes from
 * whichever command bindings handle them.
 */
using System.Windows.Input;

namespace FTM.Shared.Controls.WPFCommands
{
    public static class ItemsCommands
    {
        public static ICommand ExpandAll { get; } = new RoutedUICommand("Expand All", "ExpandAll",
            typeof(ItemsCommands));

        public static ICommand CollapseAll { get; } = new RoutedUICommand("Collapse All", "CollapseAll",
            typeof(ItemsCommands));
    }
}
