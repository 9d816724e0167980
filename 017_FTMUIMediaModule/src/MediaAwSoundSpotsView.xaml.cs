/*
 * Code-behind for the sound-spots view; its constructor only loads the XAML markup and adds no
 * logic.
 */
using System.Windows.Controls;

namespace FTM.UI.MediaModule
{
    /// <summary>
    /// Interaction logic for MediaAwSoundSpotsView.xaml
    /// </summary>

    public partial class MediaAwSoundSpotsView : UserControl
    {
        #region Constructors

        public MediaAwSoundSpotsView() : base()
        {
            InitializeComponent();
        }

        #endregion


    }
}
