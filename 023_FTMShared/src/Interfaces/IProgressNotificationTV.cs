/*
 * Receives progress from a TreeVault operation as calls: start and end, a total number of parts,
 * completed counts per ProgressAction, continue-load and iteration-reset notices, and commit
 * notices.
 */
namespace FTM.Shared.Interfaces
{
    using TreeVault;

    public interface IProgressNotificationTV
    {
        void Begin();
        void SetNumberOfParts(long count);
        void PartOfComplete(FTM.Shared.TreeVault.ProgressAction action, int count);
        void ContinueLoad(FTM.Shared.TreeVault.ProgressAction action);
        void ResetIteration();
        void Commit();
        void Committed();
        void End();
    }
}
