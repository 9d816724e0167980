using System;
using System.Threading.Tasks;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.NewTreeVault.Behaviours
{
    /// <summary>
    /// Holds back the cloud initialization of a newly opened tree until the block that creates
    /// it ends: while it lives it is the work item's ITreeVaultInitializeWaiter, whose waiter
    /// completes when it is disposed.
    /// </summary>
    public class TreeVaultInitializeAtEndBehaviour : ITreeVaultInitializeWaiter, IDisposable
    {
        private readonly WorkItem _workItem;
        private readonly TaskCompletionSource<bool> _end = new TaskCompletionSource<bool>();

        public TreeVaultInitializeAtEndBehaviour(WorkItem workItem)
        {
            _workItem = workItem.RootWorkItem;
            _workItem.Services.Add<ITreeVaultInitializeWaiter>(this);
        }

        public Task GetWaiter()
        {
            return _end.Task;
        }

        public void Dispose()
        {
            if (_workItem.Services.Get<ITreeVaultInitializeWaiter>() == this)
                _workItem.Services.Remove<ITreeVaultInitializeWaiter>();
            _end.TrySetResult(true);
        }
    }
}
