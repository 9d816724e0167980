using System.Windows;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.ImportFilePanel
{
    /// <summary>
    /// Shows the import panel's messages and returns the button the user pressed.
    /// </summary>
    public interface IMessageBoxFactory
    {
        MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage image = MessageBoxImage.None);
    }
}
