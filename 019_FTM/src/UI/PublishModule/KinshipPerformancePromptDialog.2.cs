/*
 * Shows a modal information prompt with OK and Cancel and a check box, and exposes that box
 * inverted as PromptAgain.
 */
using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.PublishModule
{
    public partial class KinshipPerformancePromptDialog : Form
    {
        public KinshipPerformancePromptDialog()
        {
            InitializeComponent();
            pictureBox.Image = SystemIcons.Information.ToBitmap();
        }

        // True when the user wants to be asked again next time
        public bool PromptAgain
        {
            get
            {
                // A ticked box means do not ask again, so ticking it makes this return false.
                return !checkBoxPrompt.Checked;
            }
            set
            {
                checkBoxPrompt.Checked = !value;
            }
        }
    }
}
