/*
 * Code-behind for the statistic dashboard control; its constructor only loads the XAML-defined
 * content.
 */
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Interaction logic for StatisticDashboard.xaml
    /// </summary>
    public partial class StatisticDashboard : UserControl
    {
        public StatisticDashboard()
        {
            InitializeComponent();
        }
    }
}
