/*
 * Declares what a backup manager supplies: a data manager, a dispatcher, a work item, a busy flag
 * and a command trigger. Two enums hold tree restore steps; NotFoundStates is numbered 0 to 2
 * explicitly.
 */
using FTM.Data;
using Microsoft.Practices.CompositeUI;
using System.Windows.Threading;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.CloudSyncUI.ViewModel
{
    public interface IBackupManager
    {
        DataManager DataManager { get;  }
        Dispatcher Dispatcher { get; }
        void RaiseCommand();

        bool IsBusy { get; set; }
        WorkItem WorkItem { get; }
    }

    public enum NotFoundStates
    {
        NotApplied = 0,
        Step1 = 1,
        Step2 = 2
    }

    public enum EmergencyTreeRestoreStates
    {
        Default,
        HardDiskCrashed,
        TreeView,
        TreeDownloading
    }
}
