using System.Windows;
using System.Windows.Controls;


namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Interaction logic for SenderControl.xaml
    /// </summary>
    public partial class SenderControl : UserControl
    {
        /// <summary>
        /// Only loads the XAML; this control keeps no state of its own.
        /// </summary>
        public SenderControl()
        {
            InitializeComponent();
        }
    }
}
