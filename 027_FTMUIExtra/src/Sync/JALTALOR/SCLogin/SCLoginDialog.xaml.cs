/*
 * When its DataContext becomes an SCLoginVM, the login dialog gives that view model an OnClose
 * callback that sets DialogResult to true, which closes a dialog opened with ShowDialog and makes
 * ShowDialog return true.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.Extra.Sync.JALTALOR.SCLogin
{
    /// <summary>
    ///     Interaction logic for SCLoginDialog.xaml
    /// </summary>
    public partial class SCLoginDialog : Window
    {
        public SCLoginDialog()
        {
            InitializeComponent();

            DataContextChanged += SCLoginDialog_DataContextChanged;
        }

        private void SCLoginDialog_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null && e.NewValue is SCLoginVM)
            {
                ((SCLoginVM)e.NewValue).OnClose = () => { DialogResult = true; };
            }
        }
    }
}
