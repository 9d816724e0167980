/*
 * Code-behind for the file-association window; its only work is loading the XAML-defined layout.
 */
using System.Windows;

namespace FTM.UI.Extra.FileAssociation
{
    /// <summary>
    /// Interaction logic for FileAssociationWindow.xaml
    /// </summary>
    public partial class FileAssociationWindow : Window
    {
        public FileAssociationWindow()
        {
            InitializeComponent();
        }
    }
}
