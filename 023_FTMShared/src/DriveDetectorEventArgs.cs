using System;

namespace FTM.Shared
{
    /// <summary>
    /// A delegate type for hooking up change notifications.
    /// </summary>
    public delegate void DriveDetectorEventHandler(Object sender, DriveDetectorEventArgs e);

    /// <summary>
    /// Tells which drive arrived or was removed, as its root (for example "E:\").
    /// </summary>
    public class DriveDetectorEventArgs : EventArgs
    {
        public DriveDetectorEventArgs(string drive)
        {
            Drive = drive;
        }

        public string Drive { get; }
    }
}
