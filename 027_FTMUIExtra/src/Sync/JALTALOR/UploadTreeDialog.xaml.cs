/*
 * Lets the upload dialog pass its Closing event to a command set through the WindowClosingCommand
 * attached property; UploadTreeViewModel's ClosingCommand takes the same CancelEventArgs and
 * always cancels the close.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using FTM.Data.DB.SQLite;
using Sync.JALTALOR;
using FTM.Shared;
using FTM.Shared.ViewModels;
using System.ComponentModel;
using Sync.JALTALOR.Utils;

namespace FTM.UI.Extra.Sync.JALTALOR
{
    /// <summary>
    /// Interaction logic for UploadTreeDialog.xaml
    /// </summary>
    public partial class UploadTreeDialog : Window
    {
        public UploadTreeDialog()
        {
            InitializeComponent();
        }

        public static readonly DependencyProperty WindowClosingCommandProperty =
            DependencyProperty.RegisterAttached("WindowClosingCommand",
                typeof(ICommand),
                typeof(UploadTreeDialog),
                new PropertyMetadata(default(ICommand)));

        public static void SetWindowClosingCommand(UIElement element, ICommand value)
        {
            element.SetValue(WindowClosingCommandProperty, value);
        }

        public static ICommand GetWindowClosingCommand(UIElement element)
        {
            return (ICommand)element.GetValue(WindowClosingCommandProperty);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            var command = GetWindowClosingCommand(this);
            // The command receives the CancelEventArgs, so setting Cancel there keeps the window
            // open. The property is read from this window, so it must be set on the window itself.
            if (command.CanExecute(e))
            {
                command.Execute(e);
            }
        }
    }
}
