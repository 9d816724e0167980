using System;
using System.Drawing;
using System.Windows.Interop;

namespace FTM.UI.Extra.Registration.Views
{
    /// <summary>
    /// Runs the registration dialog once over a Windows Forms owner and returns how it closed.
    /// </summary>
    public class RCR
    {
        public RCR()
        {
            RegistrationDialog = new RegistrationDialog(false);
        }

        public RegistrationDialog RegistrationDialog { get; }

        /// <summary>
        /// Shows the dialog (modal or not) owned by the given window handle; the location is where
        /// the dialog was when it closed, or where it opened when shown modeless.
        /// </summary>
        public RegistrationDialog.DialogResults DialogResults(bool modal, IntPtr ownerHandle, out Point location)
        {
            new WindowInteropHelper(RegistrationDialog).Owner = ownerHandle;
            bool? shown = null;
            if (modal)
            {
                shown = RegistrationDialog.ShowDialog();
            }
            else
            {
                RegistrationDialog.Show();
            }

            location = new Point((int)RegistrationDialog.Left, (int)RegistrationDialog.Top);
            return shown == true ? RegistrationDialog.DialogResults.OK : RegistrationDialog.DialogResults.Cancel;
        }
    }
}
