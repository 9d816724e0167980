using System.Windows;


namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Interaction logic for AddFromTreeIndexDialog.xaml
    /// </summary>
    public partial class AddFromTreeIndexDialog : Window
    {
        public AddFromTreeIndexDialog()
        {
            // Loads the XAML, so code using its elements must run after this call.
            InitializeComponent();
        }
    }
}
