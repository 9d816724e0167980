/*
 * Bit flags where Editor is 1+2+4 = 7 and Viewliving is 1<<15 = 32768.
 */
using System;

namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.Fenbera
{
    [Flags]
    internal enum TreeRights { Read = 1, Contribute = 2, Edit = 4, Editor = Read + Contribute + Edit, Viewliving = 1 << 15 };
}
