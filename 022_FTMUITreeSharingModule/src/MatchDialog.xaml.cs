using System.Windows;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Interaction logic for MatchDialog.xaml
    /// </summary>
    public partial class MatchDialog : Window
    {
        public MatchDialog()
        {
            // Code-behind only loads the XAML markup and holds no other logic.
            InitializeComponent();
        }
    }
}
