using System;

namespace FTM.ShellLib
{
    /// <summary>
    /// What a CopyProgressEventHandler receives about a copy under way.
    /// </summary>
    public class CopyProgressEventArgs : EventArgs
    {
    }
}
