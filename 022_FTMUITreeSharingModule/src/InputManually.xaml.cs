using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Interaction logic for InputManually.xaml
    /// </summary>
    public partial class InputManually : UserControl
    {
        /// <summary>
        /// This view has no code-behind logic; its behaviour comes from the XAML and its bindings.
        /// </summary>
        public InputManually()
        {
            InitializeComponent();
        }
    }
}
