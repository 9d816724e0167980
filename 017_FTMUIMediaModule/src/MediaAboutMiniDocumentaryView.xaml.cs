/*
 * Code-behind for the mini-documentary about view; its constructor only loads the XAML markup and
 * adds no logic.
 */
using System.Windows.Controls;

/// <summary>
/// Interaction logic for MediaAboutMiniDocumentaryView.xaml
/// </summary>

namespace FTM.UI.MediaModule
{
    public partial class MediaAboutMiniDocumentaryView : UserControl
    {
        #region Constructors

        public MediaAboutMiniDocumentaryView() : base()
        {
            InitializeComponent();
        }

        #endregion

    }
}
