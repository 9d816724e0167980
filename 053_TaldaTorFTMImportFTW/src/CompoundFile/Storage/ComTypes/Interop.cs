using System;
using System.Runtime.InteropServices;
using STATSTG = System.Runtime.InteropServices.ComTypes.STATSTG;
using IStream = System.Runtime.InteropServices.ComTypes.IStream;

namespace TaldaTor.FTM.Import.FTW.CompoundFile.Storage.ComTypes
{
    /// <summary>
    /// The structured-storage calls of ole32 that open a compound (.FTW) file and walk its storages
    /// and streams. Only the members the storage wrappers call are declared; the interface methods
    /// they skip over are listed only to keep the COM slot order.
    /// </summary>
    public static class Interop
    {
        [DllImport("ole32.dll", CharSet = CharSet.Unicode)]
        public static extern int StgOpenStorage(string pwcsName, IStorage pstgPriority, STGM grfMode, IntPtr snbExclude, int reserved, out IStorage ppstgOpen);

        [ComImport, Guid("0000000b-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IStorage
        {
            void CreateStream();
            IStream OpenStream([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IntPtr reserved1, int grfMode, int reserved2);
            void CreateStorage();
            IStorage OpenStorage([MarshalAs(UnmanagedType.LPWStr)] string pwcsName, IntPtr pstgPriority, int grfMode, IntPtr snbExclude, int reserved);
            void CopyTo();
            void MoveElementTo();
            void Commit();
            void Revert();
            void EnumElements(int reserved1, IntPtr reserved2, int reserved3, out IEnumSTATSTG ppenum);
        }

        [ComImport, Guid("0000000d-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        public interface IEnumSTATSTG
        {
            /// <summary>Returns 0 (S_OK) while elements were fetched, 1 (S_FALSE) at the end.</summary>
            [PreserveSig]
            int Next(int celt, out STATSTG rgelt, out int pceltFetched);
            void Skip();
            void Reset();
        }
    }
}
