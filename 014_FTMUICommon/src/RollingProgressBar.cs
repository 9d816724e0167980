/*
 * Progress bar whose PerformStep wraps around past Maximum instead of stopping there.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace FTM.UI.Common
{
    [System.ComponentModel.ToolboxItem(false)]
    public class RollingProgressBar : ProgressBar
	{
        public RollingProgressBar()
        {

        }

        public void PerformStep()
        {
            int newValue = Value + Step;
               // Wraps by subtracting Maximum, so with Maximum 100, Value 95 and Step 10, the new
               // value 105 becomes 5.
               if (newValue > this.Maximum)
                   newValue -= this.Maximum;
               this.Value = newValue;
           }
	}
}
