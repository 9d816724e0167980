// Stands in for the cloud-sync client's merge contracts (a sync step's progress report and one
// online change to send), which the Plan module's sync-entity contracts name. No member is
// called by any caller.
using System;

namespace Sync.SMK.Merge
{
    /// <summary>
    /// The progress of a sync step, as the step-changed and progress events report it.
    /// </summary>
    public class ProgressInfo : EventArgs
    {
    }

    /// <summary>
    /// One change made online, sent back with the download's changes.
    /// </summary>
    public class Change
    {
    }
}
