using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FTM.Shared
{
    /// <summary>
    /// Watches the main window's device-change messages and tells which drive arrived or was
    /// removed. The main form binds itself with UpdateGlobalInstance and passes every message to
    /// WndProc.
    /// </summary>
    public class DriveDetector
    {
        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEQUERYREMOVE = 0x8001;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        private const int DBT_DEVTYP_VOLUME = 0x00000002;

        [StructLayout(LayoutKind.Sequential)]
        private struct DEV_BROADCAST_VOLUME
        {
            public int dbcv_size;
            public int dbcv_devicetype;
            public int dbcv_reserved;
            public int dbcv_unitmask;
            public short dbcv_flags;
        }

        private static readonly DriveDetector _instance = new DriveDetector();

        /// <summary>
        /// While true, a query to remove a volume is reported as its removal, so the open tree
        /// is closed before the volume goes.
        /// </summary>
        private bool _queryRemoveEnabled = true;

        public static DriveDetector Instance => _instance;

        /// <summary>
        /// The window whose messages are watched; null until the main form binds itself.
        /// </summary>
        public Form Form { get; private set; }

        public event DriveDetectorEventHandler DeviceArrived;

        public event DriveDetectorEventHandler DeviceRemoved;

        public event EventHandler DatabaseConnectionLost;

        public void UpdateGlobalInstance(Form form)
        {
            Form = form;
        }

        /// <summary>
        /// Query-remove messages no longer count as removals; only a completed removal does.
        /// </summary>
        public void DisableQueryRemove()
        {
            _queryRemoveEnabled = false;
        }

        public void WndProc(ref Message m)
        {
            if (m.Msg != WM_DEVICECHANGE || m.LParam == IntPtr.Zero)
            {
                return;
            }

            int eventType = m.WParam.ToInt32();
            if (eventType != DBT_DEVICEARRIVAL && eventType != DBT_DEVICEREMOVECOMPLETE
                && !(eventType == DBT_DEVICEQUERYREMOVE && _queryRemoveEnabled))
            {
                return;
            }

            var volume = (DEV_BROADCAST_VOLUME)Marshal.PtrToStructure(m.LParam, typeof(DEV_BROADCAST_VOLUME));
            if (volume.dbcv_devicetype != DBT_DEVTYP_VOLUME)
            {
                return;
            }

            string drive = DriveFromMask(volume.dbcv_unitmask);
            if (drive == null)
            {
                return;
            }

            var args = new DriveDetectorEventArgs(drive);
            if (eventType == DBT_DEVICEARRIVAL)
            {
                DeviceArrived?.Invoke(this, args);
            }
            else
            {
                DeviceRemoved?.Invoke(this, args);
            }
        }

        /// <summary>
        /// The lowest drive whose bit is set in the unit mask (bit 0 is A), as its root.
        /// </summary>
        private static string DriveFromMask(int unitmask)
        {
            for (int i = 0; i < 26; i++)
            {
                if ((unitmask & (1 << i)) != 0)
                {
                    return (char)('A' + i) + @":\";
                }
            }
            return null;
        }
    }
}
