/*
 * Displays the shared timer image from global resources in a picture box as a waiting indicator.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Shared.Controls
{
    [ToolboxItem(false)]
    public partial class WaitControl : UserControl
    {
        public WaitControl()
        {
            InitializeComponent();
            pictureBox1.Image = GlobalResources.timer;
        }
    }
}
