using System.Windows.Controls;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Interaction logic for DetailsSection.xaml
    /// </summary>
    public partial class DetailsSection : UserControl
    {
        /// <summary>
        /// No logic here; it only loads DetailsSection.xaml.
        /// </summary>
        public DetailsSection()
        {
            InitializeComponent();
        }
    }
}
