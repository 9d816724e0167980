using System;
using FTM.Shared.ViewModels;

namespace FTM.UI.Extra.Sync.JALTALOR.SCLogin
{
    /// <summary>
    /// The view model of the sync client's sign-in dialog. The dialog sets OnClose when it takes
    /// this as its DataContext; calling it ends the dialog with a true result.
    /// </summary>
    public class SCLoginVM : ViewModelBase
    {
        public Action OnClose { get; set; }
    }
}
