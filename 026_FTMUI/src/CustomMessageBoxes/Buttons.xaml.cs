/*
 * Code-behind for the Buttons user control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace FTM.UI.CustomMessageBoxes
{
    public partial class Buttons : UserControl
    {
        public Buttons()
        {
            InitializeComponent();
        }
    }
}
