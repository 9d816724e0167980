using FTM.Shared.ViewModels;

namespace FTM.UI.PlanModule.Views.SyncUI
{
    /// <summary>
    /// What the bulk upload dialog's view shows above its progress bars: the upload's heading.
    /// </summary>
    public class BulkUploadViewModel : ViewModelBase
    {
        public string TopText
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
    }
}
