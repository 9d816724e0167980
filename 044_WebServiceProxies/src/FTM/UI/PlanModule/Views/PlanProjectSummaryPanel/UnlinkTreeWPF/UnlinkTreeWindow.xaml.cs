/*
 * Confirmation dialog whose Unlink button sets DialogResult to true and closes it, and whose Help
 * button opens the Unlink_Trees help topic. It can be owned by a native window handle, and it
 * removes its own title-bar icon once its native window exists.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using WebServiceProxies;
using FTM.Shared;

namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.UnlinkTreeWPF
{
    /// <summary>
    /// Interaction logic for UnlinkTreeWindow.xaml
    /// </summary>
    public partial class UnlinkTreeWindow : Window
    {
        #region Constructors (5) 

        public UnlinkTreeWindow(IntPtr ownerHandle, string s1, string s2)
        {
            InitializeComponent();
            // A zero handle means no owner. Otherwise WindowInteropHelper lets this WPF window be
            // owned by a Win32 or WinForms window, so it stays above that window.
            if (ownerHandle != IntPtr.Zero)
            {
                WindowInteropHelper wih = new WindowInteropHelper(this);
                wih.Owner = ownerHandle;
            }
        }


        #endregion Constructors 

        #region Methods (5) 

        // Protected Methods (1) 

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // RemoveIcon works on the window's HWND. That handle only exists once the source is
            // initialized, so the call cannot be made from the constructor.
            WPFWindowHelper.RemoveIcon(this);
        }

        // Private Methods (2) 

        private void Help_Click(object sender, RoutedEventArgs e)
        {
            HelpUtility.ShowHelp(Utils.GetHelpFilePath(), System.Windows.Forms.HelpNavigator.Topic, "z_CS_Help/Unlink_Trees.htm");
        }

        private void Unlink_Click(object sender, RoutedEventArgs e)
        {
            // A caller using ShowDialog gets true only along this path. Closing the window any
            // other way leaves the result false.
            DialogResult = true;
            this.Close();
        }


        #endregion Methods 
    }
}
