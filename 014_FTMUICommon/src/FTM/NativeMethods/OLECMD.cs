using System.Runtime.InteropServices;

namespace FTM.NativeMethods
{
    /// <summary>
    /// One command asked about by IOleCommandTarget.QueryStatus: the command id in, its status flags
    /// out. Marshalled sequentially, by reference, as the native structure.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class OLECMD
    {
        public int cmdID;
        public int cmdf;
    }
}
