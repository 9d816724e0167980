using System.Windows.Input;

namespace FTM.UI.Extra.Sync
{
    /// <summary>
    /// What a sync or download progress view shows: the overall progress (CurrentTotalStep of
    /// TotalStepCount) and the current step's (CurrentStep of StepCount), each with its text.
    /// </summary>
    public interface IProgressSyncViewModel
    {
        string TopText { get; set; }

        int CurrentTotalStep { get; set; }

        int TotalStepCount { get; set; }

        string TotalProgressStepDescription { get; set; }

        string StepDescription { get; set; }

        int CurrentStep { get; set; }

        int StepCount { get; set; }

        bool IsStepCountUnknow { get; set; }

        bool IsCancelEnabled { get; set; }

        ICommand CancelCommand { get; }
    }
}
