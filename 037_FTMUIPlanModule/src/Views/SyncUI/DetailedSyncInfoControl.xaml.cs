using System.Windows.Controls;

namespace FTM.UI.PlanModule.Views.SyncUI
{
    /// <summary>
    /// The bulk upload dialog's view (its DataContext is the dialog's BulkUploadViewModel).
    /// </summary>
    public partial class DetailedSyncInfoControl : UserControl
    {
        public DetailedSyncInfoControl()
        {
            InitializeComponent();
        }
    }
}
