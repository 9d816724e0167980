/*
 * Code-behind for the detailed DNA match info control; it only loads its XAML content.
 */
namespace FTM.UI.Extra.DnaMatchProgress
{
    /// <summary>
    /// Interaction logic for DnaMatchDetailedInfoControl.xaml
    /// </summary>
    public partial class DnaMatchDetailedInfoControl
    {
        public DnaMatchDetailedInfoControl()
        {
            InitializeComponent();
        }
    }
}
