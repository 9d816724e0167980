/*
 * Code-behind for the media info WPF control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace FTM.UI.MediaModule;

public partial class MediaInfoView :
    UserControl
{
    public MediaInfoView() {
        InitializeComponent();
        }
    }
