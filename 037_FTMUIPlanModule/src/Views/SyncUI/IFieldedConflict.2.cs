/*
 * Conflict with per-field entries keyed by an integer, and a flag for whether it has conflicts.
 */
using System.Collections.Generic;

namespace FTM.UI.PlanModule.Views.SyncUI
{
    internal interface IFieldedConflict
    {
        Dictionary<int, FieldConflict> Fields { get; }

        bool HasConflicts { get; }
    }
}
