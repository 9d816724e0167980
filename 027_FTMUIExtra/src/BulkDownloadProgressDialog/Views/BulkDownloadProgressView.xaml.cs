/*
 * Code-behind for the progress user control; its constructor only loads the XAML-defined layout.
 */
using FTM.UI.Extra.Sync;
using System.Windows.Controls;

namespace FTM.UI.Extra.BulkDownloadProgressDialog.Views
{
    /// <summary>
    /// Interaction logic for BulkDownloadProgressView.xaml
    /// </summary>
    public partial class BulkDownloadProgressView : UserControl
    {
        public BulkDownloadProgressView()
        {
            InitializeComponent();
        }
    }
}
