/*
 * Code-behind for the thank-you view; it only loads its XAML and holds no logic.
 */
using System.Windows.Controls;

namespace FTM.UI.Extra.Registration.Views
{
    /// <summary>
    /// Interaction logic for ThankYouView.xaml
    /// </summary>
    public partial class ThankYouView : UserControl
    {
        #region ctor

        public ThankYouView()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
