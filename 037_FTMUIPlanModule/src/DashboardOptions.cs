/*
 * Dashboard flags where bits 0 to 5 show a section and bits 6 to 11 expand the same six sections.
 * All twelve bits together sum to 4095, which is the settings default for DashboardOptionFlags.
 */
using System;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Dashboard flags persisted in Settings
    /// </summary>
    [Flags]
    internal enum DashboardOptions
    {
        None = 0,
        ShowSubs = 0x1,
        ShowTrees = 0x1 << 1,
        ShowCommunity = 0x1 << 2,
        ShowConnect = 0x1 << 3,
        ShowFeeds = 0x1 << 4,
        ShowLinks = 0x1 << 5,
        ExpandSubs = 0x1 << 6,
        ExpandTrees = 0x1 << 7,
        ExpandCommunity = 0x1 << 8,
        ExpandConnect = 0x1 << 9,
        ExpandFeeds = 0x1 << 10,
        ExpandLinks = 0x1 << 11
    }
}
