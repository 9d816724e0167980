/*
 * Panel subclass that adds one extended window style bit to the parameters its native window is
 * created with.
 */
using System.Windows.Forms;

namespace FTM.UI.Common
{
    public class PanelEx: Panel
    {
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x02000000;
                return cp;
            }
        }
    }
}
