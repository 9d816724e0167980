/*
 * Code-behind for a login user control whose only logic opens a clicked hyperlink's address with
 * Process.Start and ignores any failure to launch it.
 */
using System.Windows.Controls;
using System.Windows.Navigation;

namespace FTM.UI.Extra.Registration.Views
{
    /// <summary>
    /// Interaction logic for FSLoginView.xaml
    /// </summary>
    public partial class FSLoginView : UserControl
    {
        public FSLoginView()
        {
            InitializeComponent();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start(e.Uri.AbsoluteUri);
            }
            catch
            {
                // ignored
            }
        }
    }
}
