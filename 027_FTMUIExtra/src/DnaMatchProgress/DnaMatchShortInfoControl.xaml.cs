/*
 * Code-behind for the short DNA match info control; it only loads its XAML content.
 */
namespace FTM.UI.Extra.DnaMatchProgress
{
    /// <summary>
    /// Interaction logic for DnaMatchShortInfoControl.xaml
    /// </summary>
    public partial class DnaMatchShortInfoControl
    {
        public DnaMatchShortInfoControl()
        {
            InitializeComponent();
        }
    }
}
