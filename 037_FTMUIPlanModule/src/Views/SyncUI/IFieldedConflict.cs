/*
 * Conflict fields keyed by int, plus a flag for whether conflicts exist.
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
