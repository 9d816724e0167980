using System.Threading.Tasks;
using FTM.Shared.ViewModels;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.Extra.TV2WelcomeWizard
{
    /// <summary>
    /// View model of the cloud-backup welcome wizard. While a wizard is open, WizardActiveTask runs;
    /// the tree-vault controller awaits it before opening its own wizards.
    /// </summary>
    public class TV2WelcomeWizardDialogViewModel : ViewModelBase
    {
        private static TaskCompletionSource<bool> _wizardActive;

        public TV2WelcomeWizardDialogViewModel(TV2WelcomeWizardLastStep lastStep, WorkItem workItem, bool singleStepMode)
        {
            _wizardActive = new TaskCompletionSource<bool>();
        }

        /// <summary>
        /// Completed when no wizard is open; otherwise finishes when the open wizard closes.
        /// </summary>
        public static Task WizardActiveTask => _wizardActive?.Task ?? Task.CompletedTask;

        /// <summary>
        /// Called by the dialog when it has closed.
        /// </summary>
        public void OnWizardClosed()
        {
            _wizardActive?.TrySetResult(true);
        }
    }
}
