using System;

namespace FTM.Shared
{
    /// <summary>
    /// A delegate type for hooking up change notifications.
    /// </summary>
    public delegate void DriveDetectorEventHandler(Object sender, DriveDetectorEventArgs e);
}
