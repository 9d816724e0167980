using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.Extra.TimeBombDialog
{
    /// <summary>
    /// Interaction logic for TimeBombWindow.xaml
    /// </summary>
    public partial class TimeBombWindow : Window
    {
        /// <summary>
        /// Window for the beta notice; no logic beyond loading its XAML.
        /// </summary>
        public TimeBombWindow()
        {
            InitializeComponent(); 
        }
    }
}
