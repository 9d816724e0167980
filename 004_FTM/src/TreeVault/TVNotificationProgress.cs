using System;
using FTM.Shared.Interfaces;
using FTM.Shared.TreeVault;

namespace FTM.TreeVault
{
    /// <summary>
    /// Where the cloud client reports a tree upload or sync going on: how many parts it has and
    /// how many are done. The counts are kept on the UI thread (through invoke, the main form's
    /// BeginInvoke), where the program reads them.
    /// </summary>
    internal class TVNotificationProgress : IProgressNotificationTV
    {
        private readonly Func<Delegate, IAsyncResult> _invoke;

        public TVNotificationProgress(Func<Delegate, IAsyncResult> invoke)
        {
            _invoke = invoke;
        }

        /// <summary>
        /// Between Begin and End.
        /// </summary>
        public bool IsActive { get; private set; }

        public long NumberOfParts { get; private set; }

        public long CompletedParts { get; private set; }

        /// <summary>
        /// Between Commit and Committed: the server is taking the uploaded parts in.
        /// </summary>
        public bool IsCommitting { get; private set; }

        private void OnUi(Action action)
        {
            _invoke(action);
        }

        public void Begin()
        {
            OnUi(() => { IsActive = true; NumberOfParts = 0; CompletedParts = 0; IsCommitting = false; });
        }

        public void SetNumberOfParts(long count)
        {
            OnUi(() => NumberOfParts = count);
        }

        public void PartOfComplete(ProgressAction action, int count)
        {
            OnUi(() => CompletedParts += count);
        }

        public void ContinueLoad(ProgressAction action)
        {
            OnUi(() => IsActive = true);
        }

        public void ResetIteration()
        {
            OnUi(() => CompletedParts = 0);
        }

        public void Commit()
        {
            OnUi(() => IsCommitting = true);
        }

        public void Committed()
        {
            OnUi(() => IsCommitting = false);
        }

        public void End()
        {
            OnUi(() => { IsActive = false; IsCommitting = false; });
        }
    }
}
