using System;
using Sync.SMK;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common.Services
{
    /// <summary>
    /// The tree-sharing service of the cloud copy: tells the main window when a sharing operation
    /// (such as inviting guests) has completed, so it can report the result.
    /// </summary>
    public interface ITreeVaultSharingService : ITreeVaultSharingBaseService
    {
        event EventHandler<TreeSharingOperationCompletedEventArgs> SharingOperationCompleted;
    }
}
