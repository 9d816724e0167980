/*
 * Lets the download dialog hand its Closing event to a command set through the
 * WindowClosingCommand attached property, so a view model can decide what happens when the user
 * closes the window.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using FTM.Data.DB.SQLite;
using System.ComponentModel;
using Sync.JALTALOR;

namespace FTM.UI.Extra.Sync.JALTALOR
{
    /// <summary>
    /// Interaction logic for DownloadTreeDialog.xaml
    /// </summary>
    public partial class DownloadTreeDialog : Window
    {
        public DownloadTreeDialog()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty WindowClosingCommandProperty =
            DependencyProperty.RegisterAttached("WindowClosingCommand",
                typeof(ICommand),
                typeof(DownloadTreeDialog),
                new PropertyMetadata(default(ICommand)));

        public static void SetWindowClosingCommand(UIElement element, ICommand value)
        {
            element.SetValue(WindowClosingCommandProperty, value);
        }

        public static ICommand GetWindowClosingCommand(UIElement element)
        {
            return (ICommand) element.GetValue(WindowClosingCommandProperty);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            var command = GetWindowClosingCommand(this);
            // The CancelEventArgs goes to the command as its parameter, so the command can set
            // Cancel to keep the window open. The property is read from this window, so it must be
            // set on the window itself.
            if (command.CanExecute(e))
            {
                command.Execute(e);
            }
        }
    }
}
