/*
 * Shows a fixed-size information prompt with an information icon, OK and Cancel buttons and a
 * check box. PromptAgain is the inverse of the check box, so a ticked box means the prompt should
 * not appear again.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.PublishModule
{
    [System.ComponentModel.ToolboxItem(false)]
    public partial class KinshipPerformancePromptDialog : Form
    {
        public KinshipPerformancePromptDialog()
        {
            InitializeComponent();
            pictureBox.Image = SystemIcons.Information.ToBitmap();
        }

        /// <summary>
        /// Setting true clears the box and setting false ticks it, so a read returns the last value
        /// set until the user changes the box.
        /// </summary>
        public bool PromptAgain
        {
            get { return !checkBoxPrompt.Checked; }
            set { checkBoxPrompt.Checked = !value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
