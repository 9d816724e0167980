/*
 * Declares the native OLE command-target interface so managed code can ask a COM object which
 * commands are enabled and run them by command-group GUID and command ID.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FTM.NativeMethods
{
    [SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass", Justification = "These are not general purpose as they are for IOleCommandTarget")]
    [ComImport, ComVisible(true), Guid("B722BCCB-4E68-101B-A2BC-00AA00404770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOleCommandTarget
    {
        /// <summary>
        /// PreserveSig returns the raw HRESULT as an int instead of throwing on failure, so callers
        /// must test it themselves.
        /// </summary>
        [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I4)]
        int QueryStatus(ref Guid pguidCmdGroup, int cCmds, [In, Out] OLECMD prgCmds, [In, Out] IntPtr pCmdText);
        [PreserveSig, MethodImpl(MethodImplOptions.PreserveSig)]
        [return: MarshalAs(UnmanagedType.I4)]
        int Exec(ref Guid pguidCmdGroup, int nCmdID, int nCmdexecopt, [MarshalAs(UnmanagedType.LPArray), In] object[] pvaIn, int pvaOut);
    }
}
