using System.Windows.Controls;

namespace FTM.Sync
{
    /// <summary>
    /// The upload progress shown in the main window while a tree uploads (its DataContext is the
    /// upload's UploadProgressViewModel).
    /// </summary>
    public partial class ShortSyncInfoControl : UserControl
    {
        public ShortSyncInfoControl()
        {
            InitializeComponent();
        }
    }
}
