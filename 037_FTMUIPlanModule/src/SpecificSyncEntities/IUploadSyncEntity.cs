/*
 * Upload sync entity that adds a Veldania tree name. It also raises events for clarification
 * progress and for changes to a step's text, reset and value.
 */
using FTM.Sync.Manager.SpecificSyncEntities;
using FTM.Shared;
using System;

namespace FTM.UI.PlanModule.SpecificSyncEntities
{
    public interface IUploadSyncEntity : ISpecificSyncEntity
    {
        string VeldaniaTreeName { get; }

        event EventHandler<Tuple<int, int, string, bool>> ClarificationExecutionProgress;

        event EventHandler<ProcessEventArgs> ChangeStepText;

        event EventHandler<ProcessEventArgs> ResetStepProgress;

        event EventHandler<ProcessEventArgs> NotifyStepValueChanged;
    }
}
